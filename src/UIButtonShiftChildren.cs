/*
 * Moves the direct RectTransform children of a Selectable by pressedShift while a pointer holds
 * it, and puts them back on click or exit. Start records each child's anchored position in a
 * parallel array. The handlers rely on that array for every move, so they need Start to have run.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Transform = UnityEngine.Transform;

[RequireComponent(typeof(Selectable))]
public class UIButtonShiftChildren : MonoBehaviour,
    IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Vector2 pressedShift;

    protected List<RectTransform> _children;
    protected Vector2[] _defaultPositions;

    protected Selectable _selectable;

    void Start()
    {
        _selectable = GetComponent<Selectable>();
        Transform cached = transform;
        _children = new List<RectTransform>(cached.childCount);
        foreach (Transform t in cached)
        {
            // The cast gives null for a plain Transform, and those children are skipped. Only
            // direct children are considered.
            RectTransform child = t as RectTransform;
            if (!child)
                continue;

            _children.Add(child);
        }

        _defaultPositions = new Vector2[_children.Count];
        for (int i = 0; i < _defaultPositions.Length; i++)
        {
            // Positions are captured once. If a child is moved later by other means, the button
            // snaps it back to this recorded spot.
            _defaultPositions[i] = _children[i].anchoredPosition;
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        for (int i = 0; i < _children.Count; i++)
        {
            // Restoring does not check interactable, so a shift made while the button was enabled
            // is still undone if it became disabled mid-press.
            _children[i].anchoredPosition = _defaultPositions[i];
        }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (!_selectable.interactable || !_selectable.isActiveAndEnabled)
            return;

        for (int i = 0; i < _children.Count; i++)
        {
            // The shift is added to the recorded position, not the current one, so repeated downs
            // don't add up. For example, (10, 0) shifted by (0, -4) is always (10, -4).
            _children[i].anchoredPosition = _defaultPositions[i] + pressedShift;
        }
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (!_selectable.interactable || !_selectable.isActiveAndEnabled)
            return;

        // Re-entry shifts only when the press began on this object, so hovering while another
        // control is held does nothing.
        if (eventData.pointerPress != gameObject)
            return;

        for (int i = 0; i < _children.Count; i++)
        {
            _children[i].anchoredPosition = _defaultPositions[i] + pressedShift;
        }
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        for (int i = 0; i < _children.Count; i++)
        {
            _children[i].anchoredPosition = _defaultPositions[i];
        }
    }
}
