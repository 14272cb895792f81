/*
 * Turns the direct Text children of a Selectable to pressedColor while a pointer holds it, and
 * restores their colors on click or exit. Start caches the texts and their original colors in
 * parallel lists. The handlers index both lists the same way, so they depend on Start having run.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Transform = UnityEngine.Transform;

[RequireComponent(typeof(Selectable))]
public class UIButtonChangeTextColor : MonoBehaviour,
    IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Color pressedColor;

    protected List<Text> _children;
    protected Color[] _defaultColors;

    protected Selectable _selectable;

    void Start()
    {
        _selectable = GetComponent<Selectable>();
        Transform cached = transform;
        _children = new List<Text>(cached.childCount);
        // Only direct children are checked, and children with no Text are skipped. Texts added
        // after Start are never recolored.
        foreach (Transform t in cached)
        {
            Text child = t.GetComponent<Text>();
            if (!child)
                continue;

            _children.Add(child);
        }

        // The index here matches the index in _children. The pointer handlers rely on that
        // pairing.
        _defaultColors = new Color[_children.Count];
        for (int i = 0; i < _defaultColors.Length; i++)
        {
            _defaultColors[i] = _children[i].color;
        }
    }

    /// <summary>
    /// Restoring does not check interactable, so a color set while the button was enabled is still
    /// undone if it became disabled mid-press.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        for (int i = 0; i < _children.Count; i++)
        {
            _children[i].color = _defaultColors[i];
        }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (!_selectable.interactable || !_selectable.isActiveAndEnabled)
            return;

        for (int i = 0; i < _children.Count; i++)
        {
            _children[i].color = pressedColor;
        }
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (!_selectable.interactable || !_selectable.isActiveAndEnabled)
            return;

        // Re-entry recolors only when the press began on this object. For example, dragging off
        // while holding and then back on shows the pressed color again.
        if (eventData.pointerPress != gameObject)
            return;

        for (int i = 0; i < _children.Count; i++)
        {
            _children[i].color = pressedColor;
        }
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        for (int i = 0; i < _children.Count; i++)
        {
            _children[i].color = _defaultColors[i];
        }
    }
}
