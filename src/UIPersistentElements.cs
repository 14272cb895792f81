using UnityEngine;

/// <summary>
/// Persistent singleton holding the popups any screen may open: the gold shop and the crate popup.
/// </summary>
public class UIPersistentElements : MonoBehaviour
{
    public static UIPersistentElements instance { get; protected set; }

    public UIIAPMenu iapMenu;
    public UICratePopup cratePopup;

    private void Awake()
    {
        // A duplicate from a reloaded scene destroys itself so only the first instance stays.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
