/*
 * Shows a Facebook user's picture and first name, and updates them whenever that user raises
 * onRefresh. Setting the user moves the subscription from the old user to the new one, so only the
 * current user's refreshes update the display. A null user clears both fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFacebookUser : MonoBehaviour
{
    public Image userImage;
    public Text userName;

    protected SZ3FacebookUser _user;
    public SZ3FacebookUser user
    {
        get { return _user; }
        set
        {
            // Setting the same user again does nothing, which avoids subscribing Refresh twice.
            if (_user == value)
                return;

            if (_user != null)
            {
                _user.onRefresh -= Refresh;
            }

            _user = value;

            if (_user != null)
            {
                _user.onRefresh += Refresh;
            }

            Refresh();
        }
    }

    /// <summary>
    /// Unsubscribing here stops a user that outlives this component from calling Refresh on a
    /// destroyed object.
    /// </summary>
    protected void OnDestroy()
    {
        if (_user != null)
        {
            _user.onRefresh -= Refresh;
        }
    }

    protected void Refresh()
    {
        if (_user == null)
        {
            userImage.sprite = null;
            userName.text = string.Empty;
            return;
        }

        userImage.sprite = _user.image;
        userName.text = _user.firstName;
    }
}
