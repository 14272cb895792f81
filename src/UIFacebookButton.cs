/*
 * Shows the login button only when Facebook is initialized, the player is not logged in, and
 * disable is off. The button rechecks this on every Facebook initialization and login-state event.
 */
using UnityEngine;

public class UIFacebookButton : MonoBehaviour
{
    public bool disable;
    public string path;

    void Awake()
    {
        Refresh();
        GRFacebook.onInitialized += Refresh;
        GRFacebook.onLoggedIn += Refresh;
        GRFacebook.onLoggedInFailed += Refresh;
        GRFacebook.onLoggedInCancelled += Refresh;
        GRFacebook.onLoggedOut += Refresh;
    }

    void OnDestroy()
    {
        GRFacebook.onInitialized -= Refresh;
        GRFacebook.onLoggedIn -= Refresh;
        GRFacebook.onLoggedInFailed -= Refresh;
        GRFacebook.onLoggedInCancelled -= Refresh;
        GRFacebook.onLoggedOut -= Refresh;
    }

    public void OnClick()
    {
        // The button hides at once so it can't be pressed again while a login is pending. The
        // failed and cancelled events show it again through Refresh.
        gameObject.SetActive(false);
        SZ3Facebook.Login(path);
    }

    protected void Refresh()
    {
        gameObject.SetActive(GRFacebook.initialized && !GRFacebook.loggedIn && !disable);
    }
}
