using System;
using System.Collections.Generic;
using Amazon.CognitoSync.SyncManager;
using UnityEngine;

/// <summary>
/// The player's own progress, kept in the local save file with the best score of every level;
/// it saves itself whenever gold changes.
/// </summary>
public class SZ3LocalProgressData : SZ3ProgressData
{
	protected SaveFile _file;

	public event Action onCurrentLevelChanged;
	public event Action onSyncBegin;
	public event Action<bool> onSyncSuccess;
	public event Action onSyncFailure;
	public event Action<SZ3ProgressData> onSyncConflict;

	protected Dataset _dataset;
	protected SZ3ConflictProgressData _conflict;
	protected int _syncLevel;

	public SZ3LocalProgressData(SaveFile file)
	{
		_file = file;
		InitializeValues(_file);
		gold.onAmountChanged += Save;
	}

	public void UseRefill()
	{
		usedRefill = true;
		Save();
	}

	public void Save()
	{
		SaveValues(_file);
		_file.Save();
	}

	/// <summary>
	/// Sends the local values to the cloud dataset and takes in what other devices synced there.
	/// </summary>
	public void Synchronize(Dataset dataset)
	{
		if (_dataset != dataset)
		{
			_dataset = dataset;
			_dataset.OnSyncSuccess += OnDatasetSyncSuccess;
			_dataset.OnSyncFailure += OnDatasetSyncFailure;
			_dataset.OnSyncConflict = OnDatasetSyncConflict;
		}

		_syncLevel = currentLevel;
		if (onSyncBegin != null)
			onSyncBegin();

		PutRecords();
		_dataset.SynchronizeAsync();
	}

	/// <summary>
	/// The player's answer to onSyncConflict: keeps the local progress or takes the remote one,
	/// then syncs the choice.
	/// </summary>
	public void ResolveSyncConflict(bool keepLocal)
	{
		if (keepLocal)
			_conflict.CopyFrom(this);
		else
			CopyFrom(_conflict);

		_dataset.Resolve(_conflict.Resolve());
		_conflict = null;

		PutRecords();
		_dataset.SynchronizeAsync();
	}

	/// <summary>
	/// Only values that differ from the dataset's count as changed there.
	/// </summary>
	protected void PutRecords()
	{
		Dictionary<string, string> records = new Dictionary<string, string>();
		SaveValues(new UnsavedFile(records));

		foreach (KeyValuePair<string, string> record in records)
			_dataset.Put(record.Key, record.Value);
	}

	protected bool OnDatasetSyncConflict(Dataset dataset, List<SyncConflict> conflicts)
	{
		_conflict = new SZ3ConflictProgressData(new Dictionary<string, string>(dataset.ActiveRecords), conflicts);

		// Progress that only went one way merges without asking the player.
		if (_conflict.Merge(this))
		{
			CopyFrom(_conflict);
			PutRecords();
			dataset.Resolve(_conflict.Resolve());
			_conflict = null;
			return true;
		}

		if (onSyncConflict != null)
			onSyncConflict(_conflict);
		return false;
	}

	protected void OnDatasetSyncSuccess(object sender, SyncSuccessEventArgs e)
	{
		int level = currentLevel;
		InitializeValues(new UnsavedFile(new Dictionary<string, string>(_dataset.ActiveRecords)));
		Save();

		if (currentLevel != level && onCurrentLevelChanged != null)
			onCurrentLevelChanged();
		if (onSyncSuccess != null)
			onSyncSuccess(currentLevel != _syncLevel);
	}

	protected void OnDatasetSyncFailure(object sender, SyncFailureEventArgs e)
	{
		Debug.Log("Progress sync failed: " + e.Exception.Message);
		if (onSyncFailure != null)
			onSyncFailure();
	}

	public override void CopyFrom(SZ3ProgressData data)
	{
		int level = currentLevel;
		base.CopyFrom(data);
		Save();

		if (currentLevel != level && onCurrentLevelChanged != null)
			onCurrentLevelChanged();
	}

	protected override void InitializeValues(SaveFile file)
	{
		base.InitializeValues(file);

		foreach (LevelInfo l in _TEMP_Progress.levelsDirectory.organizedLevels.Values)
			l.score = file.GetFloat(levelScoreKey + l.levelId);
	}

	protected override void SaveValues(SaveFile file)
	{
		base.SaveValues(file);

		foreach (LevelInfo l in _TEMP_Progress.levelsDirectory.organizedLevels.Values)
			file.SetFloat(levelScoreKey + l.levelId, l.score);
	}
}
