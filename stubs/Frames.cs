// Shared by the service stand-ins (Facebook, Amazon, Google billing), not any library's own code:
// runs their SDK callbacks on a later frame of the engine, from a hidden object kept across scene
// loads, as the device SDKs answer (it ends with the engine's objects, EngineHost.Reset); and reads
// the JSON data files of the Facebook and Amazon ones into plain values.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

class Frames : MonoBehaviour
{
	static Frames _host;
	List<Action> _queued = new List<Action>();
	List<Action> _due = new List<Action>();

	public static void Later(Action a)
	{
		if (_host == null)
		{
			GameObject go = new GameObject("Stand-in SDKs");
			DontDestroyOnLoad(go);
			_host = go.AddComponent<Frames>();
		}
		_host._queued.Add(a);
	}

	void Update()
	{
		List<Action> due = _due;
		_due = new List<Action>();
		due.ForEach(a => a());
	}

	void LateUpdate()
	{
		_due.AddRange(_queued);
		_queued.Clear();
	}
}

/// <summary>JSON read into plain values: dictionaries, lists, strings, doubles, bools and null.</summary>
static class PlainJson
{
	public static object Parse(string json)
	{
		using (JsonDocument doc = JsonDocument.Parse(json))
			return Convert(doc.RootElement);
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
					d[p.Name] = Convert(p.Value);
				return d;
			case JsonValueKind.Array:
				List<object> l = new List<object>();
				foreach (JsonElement i in e.EnumerateArray())
					l.Add(Convert(i));
				return l;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
