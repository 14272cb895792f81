/*
 * Plays the sound named in onDown when a pointer goes down and the one in onClick on click,
 * through SFXManager. A null or empty name means no sound for that event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Transform = UnityEngine.Transform;

[RequireComponent(typeof(Button))]
public class UIButtonSounds : MonoBehaviour,
    IPointerClickHandler, IPointerDownHandler
{
    public string onClick;
    public string onDown;

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (string.IsNullOrEmpty(onClick))
            return;

        SFXManager.PlaySound(onClick);
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (string.IsNullOrEmpty(onDown))
            return;

        SFXManager.PlaySound(onDown);
    }
}
