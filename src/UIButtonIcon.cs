/*
 * Shows enabledIcon or disabledIcon to match the value after the base setter has stored it, and
 * inherits the getter.
 */
using UnityEngine;

public class UIButtonIcon : UIMessageButton
{
    public GameObject enabledIcon;
    public GameObject disabledIcon;

    public override bool buttonEnabled
    {
        set
        {
            base.buttonEnabled = value;

            enabledIcon.SetActive(_buttonEnabled);
            disabledIcon.SetActive(!_buttonEnabled);
        }
    }
}
