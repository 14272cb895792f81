// Stand-in for Amazon.CognitoSync.SyncManager: datasets of string records kept on this device
// ("cognito_<name>_local.json" in the data folder) and synchronized with a remote copy, which here is
// also a file there ("cognito_<name>.json": {"syncCount": n, "records": {key: {"value", "syncCount"}}}).
// A sync pulls remote records written since the last sync, raises OnSyncConflict for keys changed on
// both sides to different values (a record resolved against a remote one wins over it), then pushes
// local changes; it answers on a later frame. It does not reach the sync service, merge datasets of
// several identities or send push notifications.
using System;
using System.Collections.Generic;
using Amazon.CognitoIdentity;
using Amazon.Runtime;

namespace Amazon.CognitoSync.SyncManager
{
	public class CognitoSyncManager
	{
		public CognitoSyncManager(CognitoAWSCredentials credentials, RegionEndpoint endpoint) { }

		public Dataset OpenOrCreateDataset(string datasetName)
		{
			return new Dataset(datasetName);
		}
	}

	public delegate bool SyncConflictDelegate(Dataset dataset, List<SyncConflict> conflicts);

	public class SyncSuccessEventArgs : EventArgs { }

	public class SyncFailureEventArgs : EventArgs
	{
		public Exception Exception { get; internal set; }
	}

	public class Record
	{
		public string Key { get; private set; }
		public string Value { get; private set; }
		public long SyncCount { get; internal set; }
		public bool IsModified { get; internal set; }

		public Record(string key, string value, long syncCount, bool modified)
		{
			Key = key;
			Value = value;
			SyncCount = syncCount;
			IsModified = modified;
		}
	}

	public class SyncConflict
	{
		public string Key { get { return RemoteRecord.Key; } }
		public Record RemoteRecord { get; private set; }

		internal SyncConflict(Record remote)
		{
			RemoteRecord = remote;
		}

		public Record ResolveWithValue(string value)
		{
			return new Record(Key, value, RemoteRecord.SyncCount, true);
		}
	}

	public class Dataset
	{
		public event EventHandler<SyncSuccessEventArgs> OnSyncSuccess;
		public event EventHandler<SyncFailureEventArgs> OnSyncFailure;
		public SyncConflictDelegate OnSyncConflict;

		string _name;
		long _lastSyncCount;
		Dictionary<string, Record> _records = new Dictionary<string, Record>();

		internal Dataset(string name)
		{
			_name = name;
			Dictionary<string, object> local = Store.Read(LocalFile);
			object o;
			_lastSyncCount = local.TryGetValue("lastSyncCount", out o) ? (long)(double)o : 0;
			foreach (KeyValuePair<string, object> r in Records(local))
			{
				Dictionary<string, object> d = (Dictionary<string, object>)r.Value;
				_records[r.Key] = new Record(r.Key, (string)d["value"], (long)(double)d["syncCount"], d.TryGetValue("modified", out o) && (bool)o);
			}
		}

		string LocalFile { get { return "cognito_" + _name + "_local.json"; } }
		string RemoteFile { get { return "cognito_" + _name + ".json"; } }

		public IDictionary<string, string> ActiveRecords
		{
			get
			{
				Dictionary<string, string> all = new Dictionary<string, string>();
				foreach (Record r in _records.Values)
					all[r.Key] = r.Value;
				return all;
			}
		}

		/// <summary>Marks the record changed since the last sync, unless it already holds the value.</summary>
		public void Put(string key, string value)
		{
			Record r;
			if (_records.TryGetValue(key, out r) && r.Value == value)
				return;
			_records[key] = new Record(key, value, r == null ? 0 : r.SyncCount, true);
			SaveLocal();
		}

		public void Resolve(List<Record> remoteRecords)
		{
			foreach (Record r in remoteRecords)
				_records[r.Key] = r;
			SaveLocal();
		}

		public void SynchronizeAsync()
		{
			Frames.Later(Synchronize);
		}

		void Synchronize()
		{
			try
			{
				Dictionary<string, object> remote = Store.Read(RemoteFile);
				Dictionary<string, object> remoteRecords = Records(remote);
				object o;
				long remoteCount = remote.TryGetValue("syncCount", out o) ? (long)(double)o : 0;

				List<SyncConflict> conflicts = new List<SyncConflict>();
				foreach (KeyValuePair<string, object> kv in remoteRecords)
				{
					Dictionary<string, object> d = (Dictionary<string, object>)kv.Value;
					Record r = new Record(kv.Key, (string)d["value"], (long)(double)d["syncCount"], false);
					if (r.SyncCount <= _lastSyncCount)
						continue;
					Record local;
					_records.TryGetValue(kv.Key, out local);
					// A local change made after seeing this remote record (a resolved conflict) wins.
					if (local != null && local.IsModified && local.SyncCount >= r.SyncCount)
						continue;
					if (local != null && local.IsModified && local.Value != r.Value)
						conflicts.Add(new SyncConflict(r));
					else
						_records[kv.Key] = r;
				}
				SaveLocal();
				if (conflicts.Count > 0 && (OnSyncConflict == null || !OnSyncConflict(this, conflicts)))
					return;

				bool pushed = false;
				foreach (Record r in _records.Values)
				{
					if (!r.IsModified)
						continue;
					r.SyncCount = remoteCount + 1;
					r.IsModified = false;
					remoteRecords[r.Key] = new Dictionary<string, object> { { "value", r.Value }, { "syncCount", r.SyncCount } };
					pushed = true;
				}
				if (pushed)
				{
					remote["syncCount"] = ++remoteCount;
					remote["records"] = remoteRecords;
					Store.Write(RemoteFile, remote);
				}
				_lastSyncCount = remoteCount;
				SaveLocal();
			}
			catch (Exception e) when (e is System.IO.IOException || e is System.Text.Json.JsonException || e is InvalidCastException || e is KeyNotFoundException)
			{
				if (OnSyncFailure != null)
					OnSyncFailure(this, new SyncFailureEventArgs { Exception = e });
				return;
			}
			if (OnSyncSuccess != null)
				OnSyncSuccess(this, new SyncSuccessEventArgs());
		}

		static Dictionary<string, object> Records(Dictionary<string, object> file)
		{
			object o;
			return file.TryGetValue("records", out o) ? (Dictionary<string, object>)o : new Dictionary<string, object>();
		}

		void SaveLocal()
		{
			Dictionary<string, object> records = new Dictionary<string, object>();
			foreach (Record r in _records.Values)
				records[r.Key] = new Dictionary<string, object> { { "value", r.Value }, { "syncCount", r.SyncCount }, { "modified", r.IsModified } };
			Store.Write(LocalFile, new Dictionary<string, object> { { "lastSyncCount", _lastSyncCount }, { "records", records } });
		}
	}
}
