// Stand-in for the Unity engine's audio: AudioClip (a blank, named placeholder) and AudioSource,
// which keeps its clip, volume and play state but makes no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float length => 0; // a placeholder holds no samples
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool playing;
		float start;
		// a clip plays for its length in game time, a looping one until Stop
		public bool isPlaying => playing && clip != null && (loop || Time.time - start < clip.length);
		public void Play() { playing = true; start = Time.time; }
		public void Stop() => playing = false;
		// an extra, unmanaged playback of CLIP: nothing is mixed here, and it does not touch this source's state
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		// the samples being played now: silence, as nothing is mixed here
		public void GetOutputData(float[] samples, int channel) => System.Array.Clear(samples, 0, samples.Length);
	}
}
