// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces, the event data they receive
// and UIBehaviour. There is no event system here: nothing raycasts the UI or sends pointer events by
// itself; whoever drives the UI (a test, the host) calls the handlers with a PointerEventData.
namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public class PointerEventData
	{
		// The object that received the press now held, null when none is held.
		public GameObject pointerPress { get; set; }
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
