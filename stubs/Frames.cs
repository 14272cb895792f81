// Shared by the service stand-ins (Facebook, Amazon): runs their SDK callbacks on a later frame of
// the engine, from a hidden object kept across scene loads, as the device SDKs answer. Not any
// library's own code; it ends with the engine's objects (EngineHost.Reset).
using System;
using System.Collections.Generic;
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
