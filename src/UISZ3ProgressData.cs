/*
 * Card for one saved progress copy in the sync conflict window. It shows that copy's level,
 * one-based, and its gold, and hands itself to the window when chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISZ3ProgressData : MonoBehaviour
{
	public UIConflictWindow conflictWindow;
	public Text levelIndex;
	public Text gold;

	public SZ3ProgressData data { get; protected set; }

	public void SetData(SZ3ProgressData d)
	{
		data = d;

		levelIndex.text = (data.currentLevel + 1).ToString();
		gold.text = data.gold.amount.ToString();
	}

	public void Choose()
	{
		conflictWindow.ChooseProgressData(this);
	}
}
