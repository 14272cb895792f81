/*
 * Persistent overlay for login and cloud progress sync. It shows a sync panel and a background dim
 * while login or sync runs, hides them on failure or finish, and opens the conflict window when
 * local and remote progress disagree. One instance survives scene loads, and later copies destroy
 * themselves. The object is deactivated once the sync panel has hidden with no conflict open, or
 * after a conflict is resolved while the panel is already hidden.
 */
using UnityEngine;

public class UISyncDisplay : MonoBehaviour
{
	public static UISyncDisplay instance { get; protected set; }

	public UIConflictWindow conflictWindow;
	public TweenVisible syncDisplay;
	public TweenVisible backgroundDim;

	private void Awake()
	{
		if(instance != null)
		{
			Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad(this.gameObject);
		instance = this;
	}

	private void Start()
	{
		GRFacebook.onInitialized += OnInitialized;
		GRFacebook.onLoginBegin += OnLoginBegin;
		GRFacebook.onLoggedIn += OnLoggedIn;
		GRFacebook.onLoggedInFailed += OnLoggedInFailed;
		GRFacebook.onLoggedInCancelled += OnLoggedInFailed;
		GRCognito.onRefreshCredsFailed += OnCredentialsFailed;

		_TEMP_Progress.progress.onSyncBegin += OnSyncBegin;
		_TEMP_Progress.progress.onSyncSuccess += OnSyncSuccess;
		_TEMP_Progress.progress.onSyncFailure += OnSyncEnd;
		_TEMP_Progress.progress.onSyncConflict += OnSyncConflict;
	}

	private void OnDestroy()
	{
		// A destroyed duplicate returns here, leaving the live instance's static reference and its
		// event handlers intact.
		if(instance != this) return;

		instance = null;

		GRFacebook.onInitialized -= OnInitialized;
		GRFacebook.onLoginBegin -= OnLoginBegin;
		GRFacebook.onLoggedIn -= OnLoggedIn;
		GRFacebook.onLoggedInFailed -= OnLoggedInFailed;
		GRFacebook.onLoggedInCancelled -= OnLoggedInFailed;
		GRCognito.onRefreshCredsFailed -= OnCredentialsFailed;

		_TEMP_Progress.progress.onSyncBegin -= OnSyncBegin;
		_TEMP_Progress.progress.onSyncSuccess -= OnSyncSuccess;
		_TEMP_Progress.progress.onSyncFailure -= OnSyncEnd;
		_TEMP_Progress.progress.onSyncConflict -= OnSyncConflict;
	}

	protected void OnInitialized()
	{
		// Initialization without a logged-in user is treated like a failed login, so any panel
		// shown for login is closed.
		if(!GRFacebook.loggedIn)
		{
			OnLoggedInFailed();
		}
	}

	protected void OnLoginBegin()
	{
		this.gameObject.SetActive(true);

		syncDisplay.Show();
		backgroundDim.Show();
	}

	protected void OnLoggedIn()
	{
	}

	protected void OnLoggedInFailed()
	{
		backgroundDim.Hide();
		syncDisplay.Hide(OnSyncDisplayHidden);
	}

	protected void OnCredentialsFailed()
	{
		backgroundDim.Hide();
		syncDisplay.Hide(OnSyncDisplayHidden);
	}

	protected void OnSyncBegin()
	{
		// The object may have been deactivated after an earlier sync, so it is reactivated before
		// the panel is shown.
		this.gameObject.SetActive(true);

		if(!syncDisplay.visible)
		{
			syncDisplay.Show();
		}
	}

	protected void OnSyncSuccess(bool levelChanged)
	{
		OnSyncEnd();
	}

	protected void OnSyncEnd()
	{
		backgroundDim.Hide();
		syncDisplay.Hide(OnSyncDisplayHidden);
	}

	protected void OnSyncConflict(SZ3ProgressData data)
	{
		this.gameObject.SetActive(true);
		conflictWindow.Show(data, _TEMP_Progress.progress, OnConflictResolved);
	}

	protected void OnSyncDisplayHidden()
	{
		if(!conflictWindow.visible)
		{
			this.gameObject.SetActive(false);
		}
	}

	protected void OnConflictResolved(bool keepLocal)
	{
		_TEMP_Progress.progress.ResolveSyncConflict(keepLocal);
		
		if(!syncDisplay.visible)
		{
			this.gameObject.SetActive(false);
		}
	}
}
