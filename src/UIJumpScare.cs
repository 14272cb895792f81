/*
 * Runs a Halloween-only jump scare that is tied to holding and then releasing fire. The static
 * properties keep the prompt flag and the spooky-mode flag in PlayerPrefs. HoldingFire is called
 * repeatedly while fire is held; on the first call of each hold it decides whether to arm a scare,
 * then it flickers an object. If a scare is armed, ReleaseFire freezes time and starts DoScare,
 * which plays the scream and image shake, a pause, and then the party-horn greeting before it
 * restores time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIJumpScare : MonoBehaviour
{
	public const string showSpookyModePromptKey = "showSpookyModePrompt";
	public const string spookyModeKey = "spookyMode";

	public static bool showSpookyModePrompt
	{
		get
		{
			// A stored value of 1 (the default) means the prompt has not been shown yet;
			// OnShowSpookyModePrompt stores 0, which turns this off for good.
			return Holidays.isHalloween && PlayerPrefs.GetInt(showSpookyModePromptKey, 1) == 1;
		}
	}
	
	public static bool hasShownSpookyModePrompt
	{
		get
		{
			return PlayerPrefs.GetInt(showSpookyModePromptKey, 1) == 0;
		}
	}

	public static bool spookyMode
	{
		get
		{
			// Outside Halloween the stored flag is ignored, although the setter still writes it.
			return Holidays.isHalloween && PlayerPrefs.GetInt(spookyModeKey, 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(spookyModeKey, value ? 1 : 0);
		}
	}

	public static void OnShowSpookyModePrompt()
	{
		PlayerPrefs.SetInt(showSpookyModePromptKey, 0);
	}

	public string imagePath;
	public GameObject flickerObject;
	public GameObject happyHalloweenObject;
	public Image scareImage;
	public AudioSource scream;
	public AudioSource partyHorn;

	public bool preparingScare
	{
		get;
		protected set;
	}

	protected bool _holdingFire;
	protected int _holdFrames;

	protected void Awake()
	{
		// Outside Halloween the object removes itself, so none of the scare code ever runs.
		if (!Holidays.isHalloween)
		{
			Destroy(gameObject);
			return;
		}
		flickerObject.SetActive(false);
		scareImage.gameObject.SetActive(false);
		happyHalloweenObject.SetActive(false);
		scareImage.sprite = Resources.Load<Sprite>(imagePath);
	}

	public void HoldingFire(int shotsRemaining)
	{
		if (_holdingFire == false)
		{
			_holdingFire = true;
			// The chance is one in shotsRemaining, decided once per hold. For example, with 4
			// shots, Range(0,4) yields 0 to 3, a 25% chance; with 1 shot it always yields 0.
			preparingScare = spookyMode && Random.Range(0, shotsRemaining) == 0;
			_holdFrames = 0;
		}
		if (preparingScare == false)
		{
			return;
		}
		// _holdFrames counts calls rather than seconds. The flicker object stays on for 20 to 59
		// calls and off for 1 to 4, because the integer Range excludes its max.
		if (_holdFrames > 0)
		{
			_holdFrames--;
			return;
		}
		flickerObject.SetActive(!flickerObject.activeSelf);
		if (flickerObject.activeSelf)
		{
			_holdFrames = Random.Range(20, 60);
		}
		else
		{
			_holdFrames = Random.Range(1, 5);
		}
	}

	public void ReleaseFire()
	{
		_holdingFire = false;
		if (preparingScare == false)
		{
			return;
		}
		preparingScare = false;
		// Spooky mode is switched off here, so only one scare fires until the mode is turned on
		// again.
		spookyMode = false;
		// Scaled time is frozen, so DoScare times itself with realtimeSinceStartup instead of
		// WaitForSeconds.
		Time.timeScale = 0.0f;
		StartCoroutine(DoScare());
	}

	protected IEnumerator DoScare()
	{
		flickerObject.SetActive(true);
		scareImage.gameObject.SetActive(true);
		scream.Play();
		var scareImageTransform = scareImage.transform;
		var position = scareImageTransform.position;
		var finishTime = Time.realtimeSinceStartup + 0.75f;
		while (Time.realtimeSinceStartup < finishTime)
		{
			// Each frame the image jitters by an integer offset from -10 to 9 around the position
			// it started at.
			scareImageTransform.position = position + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0);
			yield return null;
		}
		scareImage.gameObject.SetActive(false);
		finishTime = Time.realtimeSinceStartup + 0.75f;
		while (Time.realtimeSinceStartup < finishTime)
		{
			yield return null;
		}
		happyHalloweenObject.SetActive(true);
		partyHorn.Play();
		finishTime = Time.realtimeSinceStartup + 4.0f;
		while (Time.realtimeSinceStartup < finishTime)
		{
			yield return null;
		}
		flickerObject.SetActive(false);
		happyHalloweenObject.SetActive(false);
		Time.timeScale = 1.0f;
	}
}
