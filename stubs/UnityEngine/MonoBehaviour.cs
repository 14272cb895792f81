// Stand-in for UnityEngine.MonoBehaviour, Coroutine and the yield instructions: the base of the game's
// scripts, which receive the engine's messages by reflection (see EngineHost), and coroutines run by the
// frame loop. Does not: Invoke, StartCoroutine by name, StopCoroutine, nested IEnumerator yields.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awakeSent;
		internal bool startSent;

		// Awake once, then OnEnable, when the object is (or becomes) active in the scene.
		internal void Activate()
		{
			if (!awakeSent)
			{
				awakeSent = true;
				EngineHost.Send(this, "Awake");
			}
			if (enabled && !destroyed && gameObject.activeInHierarchy)
			{
				EngineHost.Send(this, "OnEnable");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy || gameObject.isAsset)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			c.Resume();
			if (!c.done)
			{
				EngineHost.coroutines.Add(c);
			}
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineHost.coroutines)
			{
				if (c.owner == this)
				{
					c.done = true;
				}
			}
		}

		internal override void ResetForClone(GameObject owner)
		{
			base.ResetForClone(owner);
			awakeSent = false;
			startSent = false;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A running coroutine: what it waits for and since which frame.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator _routine;
		internal bool done;
		object _wait;
		int _frame;
		float _until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			_routine = routine;
		}

		internal void Resume()
		{
			try
			{
				if (!_routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (System.Exception e)
			{
				done = true;
				EngineHost.LogException(e);
				return;
			}
			_wait = _routine.Current;
			_frame = EngineHost.frame;
			if (_wait is WaitForSeconds w)
			{
				_until = Time.time + w.seconds;
			}
		}

		// Whether the coroutine may go on in this phase of the frame (end of frame or the coroutine pass).
		internal bool Ready(bool endOfFrame)
		{
			if (_wait is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame || _frame >= EngineHost.frame)
			{
				return false;
			}
			if (_wait is WaitForSeconds)
			{
				return Time.time >= _until;
			}
			if (_wait is WWW www)
			{
				return www.isDone;
			}
			if (_wait is ResourceRequest r)
			{
				return r.isDone;
			}
			if (_wait is Coroutine c)
			{
				return c.done;
			}
			return true;
		}
	}
}
