using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The Facebook friends, one toggle row each, to pick who gets a request; the selectAll toggle
/// selects or clears every row whenever it changes.
/// </summary>
public class UIFriendSelectorList : UIList<SZ3FacebookUser>
{
	public Toggle selectAll;

	protected bool _allSelected;

	private void Start()
	{
		Initialize(SZ3Facebook.facebookFriends);
		SZ3Facebook.onFriendsRefreshed += Refresh;
	}

	private void OnDestroy()
	{
		SZ3Facebook.onFriendsRefreshed -= Refresh;
	}

	private void Update()
	{
		if (selectAll.isOn != _allSelected)
		{
			_allSelected = selectAll.isOn;
			SetAllSelected(_allSelected);
		}
	}

	/// <summary>
	/// Clears every selection; turning selectAll on afterwards selects everyone again.
	/// </summary>
	public void Reset()
	{
		_allSelected = false;
		SetAllSelected(false);
	}

	public int GetSelectedFriendCount()
	{
		return GetSelectedUsers().Count;
	}

	public List<SZ3FacebookUser> GetSelectedUsers()
	{
		var users = new List<SZ3FacebookUser>();
		for (var i = 0; i < _elements.Count && i < items.Count; i++)
		{
			if (((UIFriendSelectorListElement)_elements[i]).selected.isOn)
			{
				users.Add(items[i]);
			}
		}
		return users;
	}

	protected void SetAllSelected(bool selected)
	{
		for (var i = 0; i < _elements.Count; i++)
		{
			((UIFriendSelectorListElement)_elements[i]).selected.isOn = selected;
		}
	}
}
