/*
 * Shows the level info popup. Awake gives the background Image its own material copy, and Update
 * passes that material a transform matrix each frame. Show fills the goal slots, the day label,
 * the score list, the background textures, the weapon and the two callbacks. Play checks energy,
 * sets LevelConfig.levelId and runs the play callback at most once. Close hides the popup and runs
 * the close callback once the hide completes. Facebook login and logout events swap the invite and
 * login buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UILevelInfo : TweenVisible
{
	public Text levelNameDisplay;
	public Image[] goalImages;
	public UIPurchaseScreen purchaseScreen;
	public UIEnergyPopup energyPopup;
	public TweenVisible backgroundDim;
	public UIScoreList scoreList;
	public GameObject inviteButton;
	public GameObject loginButton;
	public Image weaponImage;
	
	protected override void Awake()
	{
		base.Awake();
		_transform = GetComponent<RectTransform>();
		_backgroundImage = GetComponent<Image>();
		// A per-instance copy keeps the textures and matrix set here from changing other Images
		// that share the original material.
		_backgroundImageMaterial = Instantiate(_backgroundImage.material);
		_backgroundImage.material = _backgroundImageMaterial;
		GRFacebook.onLoggedIn += RefreshButtons;
		GRFacebook.onLoggedOut += RefreshButtons;
	}

	private void OnDestroy()
	{
		GRFacebook.onLoggedIn -= RefreshButtons;
		GRFacebook.onLoggedOut -= RefreshButtons;
	}
	
	private void Update()
	{
		var height = _transform.sizeDelta.y * _transform.localScale.y;
		// The matrix places an origin at the transform's x and the rect's bottom y, scaled by the
		// shown height; for example, sizeDelta.y 400 at scale 0.5 gives 200. Its inverse is sent
		// to the shader.
		var mat = Matrix4x4.TRS(new Vector3(_transform.position.x, _transform.rect.min.y, 0), Quaternion.identity, new Vector3(height, height, 1));
		_backgroundImageMaterial.SetMatrix("_VertexTransform", mat.inverse);
	}

	public void Show(LevelInfo level, IGoal[] goals, Action onPlayClicked, Action onCloseClicked, bool dimBackground = false)
	{
		for (var i = 0; i < goalImages.Length; i++)
		{
			// Slots beyond the number of goals are hidden; goals beyond the number of slots are
			// not shown.
			if (i >= goals.Length)
			{
				goalImages[i].gameObject.SetActive(false);
				continue;
			}
			goalImages[i].gameObject.SetActive(true);
			goalImages[i].sprite = goals[i].largeSprite;
		}
		_level = level;
		// Index 0 is shown as DAY 1.
		levelNameDisplay.text = Language.Get("DAY") + " " + (_level.index + 1);
		_playCallback = onPlayClicked;
		_closeCallback = onCloseClicked;
		scoreList.SetLevel(_TEMP_Progress.levelsDirectory.levels[_level.index]);
		if (dimBackground)
		{
			backgroundDim.Show();
		}
		_backgroundImageMaterial.SetTexture("_BackgroundTex", level.backgroundTexture);
		_backgroundImageMaterial.SetTexture("_ParallaxTex", level.parallaxTexture);
		weaponImage.sprite = level.weaponSprite;
		RefreshButtons();
		Show();
	}

	public void Play()
	{
		if (_TEMP_Progress.energy.energyEmpty)
		{
			// With no energy, the energy popup opens with a source tag that depends on the scene,
			// and the play callback is kept for a later try.
			energyPopup.Show(false, Application.loadedLevelName == "game" ? "level_info_game" : "level_info_menu");
			return;
		}
		LevelConfig.levelId = _level.levelId;
		// The callback is cleared before it is invoked, so repeated Play taps cannot start the
		// level twice.
		var playCallback = _playCallback;
		_playCallback = null;
		if (playCallback != null)
		{
			playCallback();
		}
	}

	public void Close()
	{
		backgroundDim.Hide();
		Hide(OnClosed);
	}

	public void ShowPurchaseWindow(CollectablePowerup powerup)
	{
		purchaseScreen.Show(powerup, OnPurchaseItem);
	}

	public void InviteFriends()
	{
		SZ3Facebook.InviteFriendsDialogue("level_select");
	}
	
	protected RectTransform _transform;
	protected Image _backgroundImage;
	protected Material _backgroundImageMaterial;

	protected LevelInfo _level;
	protected Action _playCallback;
	protected Action _closeCallback;

	protected void OnPurchaseItem(CollectablePowerup powerup)
	{
	}

	protected void OnClosed()
	{
		scoreList.ClearLevel();
		// The close callback uses the same take-and-clear pattern as Play.
		var closeCallback = _closeCallback;
		_closeCallback = null;
		if (closeCallback != null)
		{
			closeCallback();
		}
	}

	protected void RefreshButtons()
	{
		var loggedIn = GRFacebook.loggedIn;
		inviteButton.SetActive(loggedIn);
		loginButton.SetActive(!loggedIn);
	}
}
