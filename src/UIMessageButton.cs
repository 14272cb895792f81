using UnityEngine;

/// <summary>
/// Button that sends message to target when clicked while enabled.
/// </summary>
public class UIMessageButton : UIButton
{
    public GameObject target;
    public string message;

    protected override void OnClick()
    {
        if (!_buttonEnabled)
            return;

        target.SendMessage(message);

        base.OnClick();
    }
}
