/*
 * Leaderboard row showing the rank (index plus one) and the name. Inside a UIScoreList it also
 * shows the level score times 1000, rounded, so 0.4567 shows as 457; otherwise the score text is
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScoreListElement : UIListElement<SZ3UserInfo>
{
	public Image userImage;
	public Text userName;
	public Text score;

	public override void Refresh()
	{
		base.Refresh();

		userImage.sprite = _list.items[_index].image;
		userName.text = (_index + 1) + ". " + _list.items[_index].firstName;

		var scoreList = _list as UIScoreList;

		if(scoreList)
		{
			score.text = Mathf.Round(_list.items[_index][scoreList.level] * 1000f).ToString();
		}
		else
		{
			score.gameObject.SetActive(false);
		}
	}
}
