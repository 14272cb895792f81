using UnityEngine;

/// <summary>
/// The game's pointer input. inputs[0] is the primary pointer, read fresh from the engine's
/// pointer whenever it is asked for, so it also works while the game is paused. The component
/// sends OnPress to the UIButton a press begins on, OnPress again on release, and OnClick when it
/// is released over that button.
/// </summary>
public class InputManager : MonoBehaviour
{
    protected static InputInfo[] _inputs = { new InputInfo() };

    public static InputInfo[] inputs
    {
        get
        {
            var input = _inputs[0];
            input.position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                input.inputPhase = InputPhase.BEGAN;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                input.inputPhase = InputPhase.ENDED;
            }
            else
            {
                input.inputPhase = Input.GetMouseButton(0) ? InputPhase.HELD : InputPhase.NONE;
            }
            return _inputs;
        }
    }

    protected UIButton _pressed;

    private void Update()
    {
        var input = inputs[0];
        if (input.inputPhase == InputPhase.BEGAN)
        {
            _pressed = ButtonAt(input.position);
            if (_pressed != null)
            {
                _pressed.SendMessage("OnPress", new PressInfo(true));
            }
        }
        else if (input.inputPhase == InputPhase.ENDED && _pressed != null)
        {
            _pressed.SendMessage("OnPress", new PressInfo(false));
            if (ButtonAt(input.position) == _pressed)
            {
                _pressed.SendMessage("OnClick");
            }
            _pressed = null;
        }
    }

    /// <summary>
    /// The last made of the buttons whose rect holds the point, as it is drawn on top.
    /// </summary>
    protected static UIButton ButtonAt(Vector2 position)
    {
        UIButton hit = null;
        foreach (var button in FindObjectsOfType<UIButton>())
        {
            var rect = button.transform as RectTransform;
            if (rect != null && rect.rect.Contains(rect.InverseTransformPoint(position)))
            {
                hit = button;
            }
        }
        return hit;
    }
}
