using UnityEngine;

/// <summary>
/// Handle to a sound SFXManager is playing; Stop ends it and frees its source. A handle to no
/// sound (an unknown name, a one-shot) does nothing.
/// </summary>
public class SoundReference
{
	protected AudioSource _source;

	public SoundReference(AudioSource source)
	{
		_source = source;
	}

	public void Stop()
	{
		if (_source == null)
		{
			return;
		}
		_source.Stop();
		SFXManager.Release(_source);
		// A second Stop must not stop whatever plays on the source next.
		_source = null;
	}
}
