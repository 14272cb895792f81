using UnityEngine;

/// <summary>
/// The dialog to confirm the user wants to enable Spooky Mode.
/// </summary>
public class UISpookyModePopup : TweenVisible
{
	public TweenVisible background;

	/// <summary>
	/// The prompt opens on its own at start only when flagged and not on first launch.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		if (UIJumpScare.showSpookyModePrompt && !_TEMP_Progress.firstLaunch)
		{
			this.visible = true;
			this.background.visible = true;
		}
	}
	
	/// <summary>
	/// Both answers mark the prompt as shown, so it only differs in the mode chosen.
	/// </summary>
	public void YesClicked()
	{
		UIJumpScare.OnShowSpookyModePrompt();
		UIJumpScare.spookyMode = true;
		this.Hide();
		this.background.Hide();
	}

	public void NoClicked()
	{
		UIJumpScare.OnShowSpookyModePrompt();
		UIJumpScare.spookyMode = false;
		this.Hide();
		this.background.Hide();
	}
}
