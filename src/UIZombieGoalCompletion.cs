using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A goal's image, with the count reached when asked for.
/// </summary>
public class UIZombieGoalCompletion : MonoBehaviour
{
	public Image goalImage;
	public Text countText;

	public void SetGoal(IGoal goal, bool showCount)
	{
		goalImage.sprite = goal.largeSprite;
		countText.gameObject.SetActive(showCount);
		countText.text = goal.count.ToString();
	}
}
