/*
 * Shows the logout button only when Facebook is initialized, the player is logged in, and disable
 * is off. The button rechecks this when Facebook initializes and when the player logs in or out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFacebookLogoutButton : MonoBehaviour
{
    public bool disable;

    void Awake()
    {
        Refresh();
        GRFacebook.onInitialized += Refresh;
        GRFacebook.onLoggedIn += Refresh;
        GRFacebook.onLoggedOut += Refresh;
    }

    void OnDestroy()
    {
        GRFacebook.onInitialized -= Refresh;
        GRFacebook.onLoggedIn -= Refresh;
        GRFacebook.onLoggedOut -= Refresh;
    }

    public void OnClick()
    {
        // The button hides at once. The logged-out event then keeps it hidden through Refresh.
        gameObject.SetActive(false);
        GRFacebook.Logout();
    }

    protected void Refresh()
    {
        gameObject.SetActive(GRFacebook.initialized && GRFacebook.loggedIn && !disable);
    }
}
