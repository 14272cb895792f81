/*
 * Row in the friends-by-stars list: rank as index plus one, picture, first name and star total.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStarListElement : UIListElement<SZ3UserInfo>
{
	public Image userImage;
	public Text userName;
	public Text stars;

	public override void Refresh()
	{
		base.Refresh();

		userImage.sprite = _list.items[_index].image;
		userName.text = (_index + 1) + ". " + _list.items[_index].firstName;
		stars.text = _list.items[_index].stars.ToString();
	}
}
