// Part of the stand-in for the Unity engine: audio. Nothing is heard: sources keep clip, volume and playing state.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		bool playing, paused;
		float startedAt;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerPause { get; set; }
		public float time { get; set; }
		// Playing from Play until Stop, or until a clip of known length has run out.
		public bool isPlaying => playing && !paused && !(clip != null && clip.length > 0 && !loop && Time.realtimeSinceStartup - startedAt >= clip.length - time);
		public void Play() { playing = true; paused = false; startedAt = Time.realtimeSinceStartup; }
		public void Play(ulong delay) => Play();
		public void Stop() { playing = false; paused = false; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
