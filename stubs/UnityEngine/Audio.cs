// Stand-in for the engine's audio: AudioClip, AudioSource and the global AudioListener volume. They hold
// their state only; no sound is decoded or played, and a source keeps playing until stopped.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		bool _playing;

		public bool isPlaying { get { return _playing; } }

		public void Play()
		{
			_playing = true;
		}

		public void PlayDelayed(float delay)
		{
			_playing = true;
		}

		public void Stop()
		{
			_playing = false;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
