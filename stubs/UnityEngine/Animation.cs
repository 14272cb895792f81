// Stand-in for the engine's animation: the legacy Animation component with its states, clips and
// curves, and the Animator with named states, normalized time, animation events and IK targets. It
// keeps the bookkeeping only: no bones are posed, Sample() applies nothing, there are no blend trees,
// transitions, parameters, root motion or wrap modes. An Animator's states are its clips (a state
// with no clip of its name lasts one second); its first clip is the state it starts in.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public enum AvatarIKGoal
	{
		LeftFoot = 0,
		RightFoot = 1,
		LeftHand = 2,
		RightHand = 3
	}

	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		// Messages sent to the animated object when a state of this clip passes their time.
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		// Cubic Hermite between the keys around time, held at the first and last value outside them.
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe k0 = keys[i - 1], k1 = keys[i];
				if (time > k1.time) continue;
				float dt = k1.time - k0.time, t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * dt * k0.outTangent
					+ (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public bool enabled;
		public float time;
		public float weight;
		public int layer;
		public AnimationBlendMode blendMode;

		public float length { get { return clip.length; } }

		// No bones are posed, so the mix needs no record.
		public void AddMixingTransform(Transform mix, bool recursive = true)
		{
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip[] clips = new AnimationClip[0];
		Dictionary<string, AnimationState> _states;

		public AnimationState this[string name]
		{
			get
			{
				if (_states == null)
				{
					_states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips)
					{
						if (c != null) _states[c.name] = new AnimationState { clip = c };
					}
				}
				AnimationState s;
				_states.TryGetValue(name, out s);
				return s;
			}
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		// Plays from the start, stopping the other states of the same layer.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in _states.Values)
			{
				if (o.layer == s.layer) o.enabled = false;
			}
			s.enabled = true;
			s.time = 0f;
			s.weight = 1f;
			return true;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public void Sample()
		{
		}

		// Enabled states run on by the frame's time and stop at the end of their clip.
		internal void Step(float deltaTime)
		{
			if (_states == null) return;
			foreach (AnimationState s in _states.Values)
			{
				if (!s.enabled) continue;
				s.time += deltaTime;
				if (s.time >= s.length)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}

		internal override void OnCloned()
		{
			base.OnCloned();
			_states = null;
		}
	}

	public struct AnimatorStateInfo
	{
		public int shortNameHash;
		public float length;

		public bool IsName(string name)
		{
			return shortNameHash != 0 && Animator.StringToHash(name) == shortNameHash;
		}
	}

	public class Animator : Behaviour
	{
		public AnimationClip[] clips = new AnimationClip[0];

		int _state;
		AnimationClip _clip;
		float _length;
		float _time;
		bool _pending;
		int _pendingState;
		float _pendingTime;
		Vector3 _lookAtPosition;
		float _lookAtWeight;
		Vector3[] _ikPosition = new Vector3[4];
		float[] _ikPositionWeight = new float[4];
		Quaternion[] _ikRotation = new Quaternion[4];
		float[] _ikRotationWeight = new float[4];

		// The engine's state name hash (CRC-32 of the name).
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			return (int)~crc;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		// Takes effect at the Animator's next update. Without a time, a state already playing runs on
		// and another starts from its beginning.
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			_pending = true;
			_pendingState = stateNameHash;
			_pendingTime = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { shortNameHash = _state, length = _length };
		}

		public void SetLookAtPosition(Vector3 lookAtPosition) { _lookAtPosition = lookAtPosition; }
		public void SetLookAtWeight(float weight) { _lookAtWeight = weight; }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { _ikPosition[(int)goal] = goalPosition; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { _ikPositionWeight[(int)goal] = value; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { _ikRotation[(int)goal] = goalRotation; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { _ikRotationWeight[(int)goal] = value; }
		public float GetIKPositionWeight(AvatarIKGoal goal) { return _ikPositionWeight[(int)goal]; }

		// One update: a pending Play switches state, the state's time runs on by the frame's time and
		// the events of its clip between the old and the new time are sent to the object.
		void Step(float deltaTime)
		{
			bool entered = false;
			if (!_pending && _state == 0 && clips.Length > 0 && clips[0] != null)
			{
				Play(clips[0].name);
			}
			if (_pending)
			{
				_pending = false;
				bool other = _pendingState != _state;
				_state = _pendingState;
				_clip = Array.Find(clips, c => c != null && StringToHash(c.name) == _state);
				_length = _clip != null ? _clip.length : 1f;
				entered = other || !float.IsNegativeInfinity(_pendingTime);
				if (!float.IsNegativeInfinity(_pendingTime)) _time = _pendingTime * _length;
				else if (other) _time = 0f;
			}
			float from = _time;
			_time += deltaTime;
			if (_clip == null) return;
			foreach (AnimationEvent e in _clip.events)
			{
				if ((e.time > from || (entered && e.time == from)) && e.time <= _time) EngineHost.SendMessage(gameObject, e.functionName);
			}
		}

		// The frame's animation pass: Animators and Animations advance, then each enabled Animator
		// runs its IK pass on its object's behaviours.
		internal static void StepAll(float deltaTime)
		{
			List<Animator> animators = EngineHost.Live<Animator>();
			foreach (Animator a in animators)
			{
				if (a.enabled) a.Step(deltaTime);
			}
			foreach (Animation a in EngineHost.Live<Animation>())
			{
				if (a.enabled) a.Step(deltaTime);
			}
			foreach (Animator a in animators)
			{
				if (a != null && a.isActiveAndEnabled) EngineHost.SendMessage(a.gameObject, "OnAnimatorIK", 0);
			}
		}
	}
}
