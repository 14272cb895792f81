/*
 * Adapts the base image highlight to a Button. It sets _ignoreHighlight while a pointer holds the
 * button and clears it on click or exit. While the button is not interactable, it skips the base
 * per-frame update.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Transform = UnityEngine.Transform;

[RequireComponent(typeof(Button))]
public class UIButtonHighlight : UIImageHighlight,
    IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    protected Button _button;

    protected override void Awake()
    {
        base.Awake();
        _button = GetComponent<Button>();
    }

    protected override void Update()
    {
        // Skipping base.Update leaves the highlight state as it was when the button stopped being
        // interactable.
        if (!_button.interactable)
            return;

        base.Update();
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        _ignoreHighlight = false;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        _ignoreHighlight = true;
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerPress != gameObject)
            return;

        // As with a fresh press, this applies only when the press began on this object and the
        // pointer comes back over it.
        _ignoreHighlight = true;
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        _ignoreHighlight = false;
    }
}
