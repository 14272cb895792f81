/*
 * Sets the instruction text, then shows the container with default arguments.
 */
using UnityEngine.UI;

public class UITutorialText : TweenVisibleContainer
{
	public Text instructionsText;

	public void Show(string instructions)
	{
		instructionsText.text = instructions;
		Show();
	}
}
