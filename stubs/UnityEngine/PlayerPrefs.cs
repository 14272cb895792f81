// Stand-in for UnityEngine.PlayerPrefs: int values kept in one JSON file (PlayerPrefs.json) in the data
// folder, read on first use and written on each change. Does not: strings, floats, deleting keys.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, int> _values;

		static Dictionary<string, int> values
		{
			get
			{
				if (_values == null)
				{
					string file = FilePath;
					_values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();
				}
				return _values;
			}
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		// Forgets the values read, so the next use reads the (possibly other) data folder again.
		internal static void Clear()
		{
			_values = null;
		}
	}
}
