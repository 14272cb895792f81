/*
 * Keeps a per-level table of update data, cached in a binary file under persistentDataPath and
 * refreshed through LevelServerUpdate. Initialize fills the table from the cache once.
 * UpdateLevelData downloads the server file, merges it into the table, rewrites the cache through
 * a temp file and then calls the stored success or fail callback. Both files use one layout: Int32
 * version, Int32 count, then count records of UInt16 id, UInt16 version and float modifier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LevelUpdater
{
	public const int fileVersion = 1;
	public const int cachedVersion = 1;
	public const string cachedDataPath = "level_data.txt";
	public const string cachedDataTempPath = "level_data_temp.txt";
	
	protected static Dictionary<int, LevelUpdateData> _levelData = null;
	protected static string _dataPath;
	protected static string _tempDataPath;
	
	protected static Action _onDataLoadSuccess;
	protected static Action _onDataLoadFail;
	
	protected static bool _initialized = false;

	public static void Initialize()
	{
		if(_initialized)
			return;
		
		_initialized = true;

		_dataPath = Application.persistentDataPath + "/" + cachedDataPath;
		_tempDataPath = Application.persistentDataPath + "/" + cachedDataTempPath;
		
		// The table is created before the cache check, so GetLevelData and the merge have a table
		// even when no cache file exists.
		_levelData = new Dictionary<int, LevelUpdateData>(1000);
		
		FileInfo fileInfo = new FileInfo(_dataPath);
		if(!fileInfo.Exists)
			return;
		
		using(BinaryReader reader = new BinaryReader(new FileStream(_dataPath, FileMode.Open, FileAccess.Read)))
		{
			int version = reader.ReadInt32();
			int count = reader.ReadInt32();
			for(int i = 0; i < count; ++i)
			{
				int id = reader.ReadUInt16();
				_levelData.Add(id, new LevelUpdateData(id, reader));
			}
		}
	}

	public static void UpdateLevelData(Action success, Action fail)
	{
		// Before Initialize has run, a supplied success callback fires at once and no download
		// starts.
		if(success != null && !_initialized)
		{
			success();
			return;
		}

		// Only one pair of callbacks is held, so a second call before the first finishes replaces
		// it.
		_onDataLoadSuccess = success;
		_onDataLoadFail = fail;
		LevelServerUpdate.LoadFile(OnLoadLevelData, OnLoadLevelDataFailed);
	}

	public static LevelUpdateData GetLevelData(int id)
	{
		if(_levelData == null || !_levelData.ContainsKey(id))
			return null;

		return _levelData[id];
	}
	
	protected static void OnLoadLevelData(byte[] data)
	{
		using(BinaryReader reader = new BinaryReader(new MemoryStream(data)))
		{
			int version = reader.ReadInt32();
			// A mismatched file version leaves both the table and the cache untouched and goes to
			// the fail callback.
			if(version != fileVersion)
			{
				Debug.LogWarning("Incorrect version");
				OnLoadLevelDataFailed();
				return;
			}
			
			int count = reader.ReadInt32();
			for(int i = 0; i < count; ++i)
			{
				int id = reader.ReadUInt16();
				// A known id goes through UpdateData, which applies the record only if its version
				// is newer; for example, a cached version 3 keeps its modifier when the server
				// sends version 2.
				if(_levelData.ContainsKey(id))
					_levelData[id].UpdateData(reader);
				else
					_levelData.Add(id, new LevelUpdateData(id, reader));
			}
		}
		
		// Writing to a temp file and then moving it over the cache means the old cache is only
		// replaced by a completely written file.
		using(BinaryWriter writer = new BinaryWriter(new FileStream(_tempDataPath, FileMode.Create, FileAccess.Write)))
		{
			writer.Write(cachedVersion);
			writer.Write(_levelData.Count);
			foreach(LevelUpdateData info in _levelData.Values)
			{
				info.WriteData(writer);
			}
			writer.Close();
		}
		
		FileInfo fileInfo = new FileInfo(_tempDataPath);
		if(fileInfo.Exists)
		{
			FileInfo targetInfo = new FileInfo(_dataPath);
			if(targetInfo.Exists)
				targetInfo.Delete();
			fileInfo.MoveTo(_dataPath);
		}
		
		// The field is cleared before invoking, so each callback fires at most once, and a
		// callback that starts a new update keeps its new callbacks.
		Action success = _onDataLoadSuccess;
		_onDataLoadSuccess = null;
		if(success != null)
			success();
	}
	
	protected static void OnLoadLevelDataFailed()
	{
		Action fail = _onDataLoadFail;
		_onDataLoadFail = null;
		if(fail != null)
			fail();
	}
}
