// Stand-in for Unity's AudioSource: no sound is made; the source keeps its clip, loop, volume and
// whether it is playing (a clip that does not loop stops after its length on game time).
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip m_Clip;
		[SerializeField]
		bool m_Loop;
		[SerializeField]
		float m_Volume = 1f;

		bool playing;
		double startTime;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }

		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

		public bool isPlaying
		{
			get { return playing && m_Clip != null && (m_Loop || Runtime.time < startTime + m_Clip.length); }
		}

		public void Play()
		{
			playing = true;
			startTime = Runtime.time;
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		// A one-shot plays over the source's clip and does not change it.
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}
}
