using UnityEngine.UI;

/// <summary>
/// A friend with a toggle that selects them.
/// </summary>
public class UIFriendSelectorListElement : UIListElement<SZ3FacebookUser>
{
	public Toggle selected;
	public UIFacebookUser user;

	public override void Refresh()
	{
		base.Refresh();

		user.user = _list.items[_index];
	}
}
