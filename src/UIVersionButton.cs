/*
 * Shows the version from the levels directory. Ten taps, each within a second of the one before,
 * open an email composer with the cloud identity id when that service is available.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIVersionButton : MonoBehaviour, IPointerClickHandler
{
	public Text versionText;

	protected int _counter;
	protected float _counterTimer;

	private void Start()
	{
		versionText.text = Language.Get("VERSION") + " " + _TEMP_Progress.levelsDirectory.version;
	}

	private void Update()
	{
		if(_counterTimer <= 0f) return;

		_counterTimer -= Time.deltaTime;

		if(_counterTimer <= 0f)
		{
			_counter = 0;
		}
	}

	public void OnPointerClick(PointerEventData data)
	{
		_counter++;
		// Each tap restarts the one-second window; Update resets the count when the window runs
		// out.
		_counterTimer = 1f;

		if(_counter == 10)
		{
			_counter = 0;

			if(!GRCognito.available) return;

			EtceteraAndroid.showEmailComposer(
				"contact@studio.example",
				"Stupid Zombies 3 Cloud Backup ID",
				GRCognito.credentials.GetIdentityId(),
				false);
		}
	}
}
