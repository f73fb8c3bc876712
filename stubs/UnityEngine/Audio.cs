// Stand-in for UnityEngine audio (engine): AudioSource, AudioClip, AudioListener are plain holders.
// Nothing is heard; a source counts as playing from Play until Stop (or until a non-looping clip's length passes).
namespace UnityEngine
{
    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

    public class AudioClip : Object
    {
        public float length = 1f;
        public int frequency = 44100;
        public int channels = 2;
        public int samples { get { return (int)(length * frequency); } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float spatialBlend;
        float m_Time, m_Delay;
        bool m_Playing, m_Paused;

        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public int timeSamples
        {
            get { return clip != null ? (int)(m_Time * clip.frequency) : 0; }
            set { m_Time = clip != null ? value / (float)clip.frequency : 0f; }
        }

        /// <summary>
        /// Play starts even with no clip, and the source then counts as playing until Stop; Unity
        /// plays nothing without a clip.
        /// </summary>
        public void Play() { m_Playing = true; m_Paused = false; m_Time = 0f; m_Delay = 0f; }
        public void PlayDelayed(float delay) { Play(); m_Delay = delay; }
        public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0f; }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }

        // Nothing is sounded, so the spectrum is silence.
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { System.Array.Clear(samples, 0, samples.Length); }

        void Awake() { if (playOnAwake && clip != null) Play(); }

        void Update()
        {
            if (!isPlaying) return;
            float dt = Time.deltaTime * pitch;
            if (m_Delay > 0f) { m_Delay -= dt; return; }
            m_Time += dt;
            if (clip == null || m_Time < clip.length) return;
            if (loop) m_Time %= clip.length > 0f ? clip.length : 1f;
            else Stop();
        }
    }
}
