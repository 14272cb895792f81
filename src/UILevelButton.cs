/*
 * Drives one numbered button on the level map. Initialize must run first: it caches the Button and
 * its default sprite and subscribes to progress and user-refresh events, which OnDestroy removes.
 * RefreshCurrentLevel works out whether the level is open from currentLevel and currentGateLevel.
 * For the current level it either adds the spinning spiral straight away, if it was already seen,
 * or plays the unlock sequence. That sequence runs DelayedLevelUnlock, UnlockLevel, the unlock
 * effect, OnUnlockLevel's drop-in, and DelayedShowMarker's bouncing number, and it ends by marking
 * the level seen and creating the spiral.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
	
public class UILevelButton : MonoBehaviour, IPointerClickHandler
{
	public Text text;
	public GameObject star0;
	public GameObject star1;
	public GameObject star2;
	public Sprite shadowlessSprite;

	public Transform spiralPrefab;
	public UILevelButtonUnlock unlockPrefab;

	public void Initialize(Menu manager, int level)
	{
		_manager = manager;
		_level = level;
		_button = GetComponent<Button>();
		_defaultSprite = _button.image.sprite;
		text.text = (_level + 1).ToString();
		RefreshCurrentLevel();
		_TEMP_Progress.progress.onCurrentLevelChanged += RefreshCurrentLevel;
		SZ3Dynamo.onUserRefreshed += RefreshStars;
		_defaultTextPosition = text.transform.localPosition;
	}

	private void OnDestroy()
	{
		_TEMP_Progress.progress.onCurrentLevelChanged -= RefreshCurrentLevel;
		SZ3Dynamo.onUserRefreshed -= RefreshStars;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Clicks are ignored for levels above the current one, and for the current one while a
		// gate is pending (currentGateLevel >= 0). This is the same rule as "open" in
		// RefreshCurrentLevel.
		if (_level > _TEMP_Progress.progress.currentLevel || (_level == _TEMP_Progress.progress.currentLevel && _TEMP_Progress.progress.currentGateLevel >= 0))
		{
			return;
		}
		if (_manager == null)
		{
			return;
		}
		_manager.ShowLevelInfo(_TEMP_Progress.levelsDirectory.levels[_level]);
	}
	
	public void UnlockLevel()
	{
		if (_levelUnlock == null)
		{
			return;
		}
		_levelUnlock.Unlock(OnUnlockLevel);
		// The reference is cleared, so a second call does nothing; the unlock object destroys
		// itself after it calls back.
		_levelUnlock = null;
	}
	
	protected Menu _manager;
	protected int _level;
	protected Transform _spiral;
	protected Button _button;
	protected UILevelButtonUnlock _levelUnlock;
	protected Sprite _defaultSprite;
	protected GoKitLite.TweenReference _textBounceTween;
	protected Vector3 _defaultTextPosition;

	protected void RefreshCurrentLevel()
	{
		// For example, with currentLevel 5 and gate -1, levels 0 to 5 are open. With gate 3,
		// levels 0 to 4 are open and level 5 stays locked.
		var open = _level < _TEMP_Progress.progress.currentLevel || (_level == _TEMP_Progress.progress.currentLevel && _TEMP_Progress.progress.currentGateLevel < 0);
		_button.interactable = open;
		text.gameObject.SetActive(open);
		if (_TEMP_Progress.progress.currentLevel != _level || _TEMP_Progress.progress.currentGateLevel >= 0)
		{
			if (_spiral != null)
			{
				// The button is a child of the spiral (see CreateSpiral), so it must be moved back
				// out before the spiral is destroyed, or it would be destroyed along with it.
				transform.SetParent(_spiral.parent);
				var spriteState = _button.spriteState;
				spriteState.highlightedSprite = _defaultSprite;
				_button.spriteState = spriteState;
				_button.image.sprite = _defaultSprite;
				Destroy(_spiral.gameObject);
				text.gameObject.SetActive(true);
				_textBounceTween.stop();
				text.transform.localPosition = _defaultTextPosition;
			}
		}
		
		if (_TEMP_Progress.progress.currentLevel == _level && _TEMP_Progress.progress.currentGateLevel < 0)
		{
			// If the current level was already seen, the unlock animation is skipped and the
			// spiral is added directly.
			if (_TEMP_Progress.lastSeenCurrentLevel == _level)
			{
				CreateSpiral();
			}
			else
			{
				_levelUnlock = Instantiate<UILevelButtonUnlock>(unlockPrefab);
				_levelUnlock.transform.position = transform.position;
				_levelUnlock.transform.SetParent(transform.parent);
				_levelUnlock.transform.localScale = Vector3.one;
				text.gameObject.SetActive(false);
				// The button is made invisible while the unlock effect plays over it;
				// OnUnlockLevel sets it back to white.
				_button.image.color = Color.clear;
				StartCoroutine(DelayedLevelUnlock());
			}
			var spriteState = _button.spriteState;
			spriteState.highlightedSprite = shadowlessSprite;
			_button.spriteState = spriteState;
			_button.image.sprite = shadowlessSprite;
		}
		RefreshStars();
	}

	protected void RefreshStars()
	{
		// Stars show only for completed levels below the current one, never for the current level
		// itself.
		var open = _level < _TEMP_Progress.progress.currentLevel;
		var stars = _TEMP_Progress.levelsDirectory.levels[_level].stars;
		if (open)
		{
			star0.SetActive(stars >= 1);
			star1.SetActive(stars >= 2);
			star2.SetActive(stars >= 3);
		}
		else
		{
			star0.SetActive(false);
			star1.SetActive(false);
			star2.SetActive(false);
		}
	}

	protected void OnUnlockLevel()
	{
		_button.image.color = Color.white;
		var trans = transform;
		var position = trans.localPosition;
		// The button starts 2000 units above its spot and eases back down to it over 0.3 seconds.
		trans.localPosition += new Vector3(0, 2000, 0);
		GoKitLite.instance.localPositionTo(trans, 0.3f, position, 0, GoKitLiteEasing.Quadratic.EaseOut).setCompletionHandler(OnDropMarker);
	}

	protected void OnDropMarker()
	{
		StartCoroutine(DelayedShowMarker());
	}

	protected void CreateSpiral()
	{
		// This guard keeps a second spiral from being created, since both the seen path and
		// DelayedShowMarker call this method.
		if (_spiral != null)
		{
			return;
		}
		_spiral = Instantiate<Transform>(spiralPrefab);
		_spiral.position = transform.position;
		_spiral.SetParent(transform.parent);
		_spiral.localScale = Vector3.one;
		// Parenting the button under the spiral is reversed in RefreshCurrentLevel once the level
		// stops being current.
		transform.SetParent(_spiral);
	}

	protected IEnumerator DelayedLevelUnlock()
	{
		for (var i = 0; i < 5; i++)
		{
			// need to let a few frames pass for some reason
			yield return null;
		}
		yield return new WaitForSeconds(1);
		UnlockLevel();
	}
	
	protected IEnumerator DelayedShowMarker()
	{
		yield return new WaitForSeconds(0.1f);
		text.gameObject.SetActive(true);
		var t = text.transform;
		var pos = t.localPosition;
		t.localPosition += new Vector3(0, 40, 0);
		_textBounceTween = GoKitLite.instance.localPositionTo(t, 1, pos, 0, GoKitLiteEasing.Bounce.EaseOut).setLoopType(GoKitLite.LoopType.Restart).getReference();
		// Recording the level as seen makes later refreshes take the direct CreateSpiral path
		// instead of replaying the unlock.
		_TEMP_Progress.OnSeenCurrentLevel();
		yield return new WaitForSeconds(0.1f);
		CreateSpiral();
	}
}
