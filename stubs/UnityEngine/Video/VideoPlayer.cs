// Stand-in for UnityEngine.Video (engine): VideoPlayer holds its settings and counts frames of its clip while
// playing; nothing is decoded or shown. A blank clip is one frame long.
namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
    public enum VideoAspectRatio { NoScaling = 0, FitVertically = 1, FitHorizontally = 2, FitInside = 3, FitOutside = 4, Stretch = 5 }
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2 }

    public class VideoClip : Object
    {
        public ulong frameCount = 1;
        public double frameRate = 30.0;
        public double length { get { return frameRate > 0 ? frameCount / frameRate : 0; } }
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public event EventHandler prepareCompleted;
        public VideoClip clip;
        public bool playOnAwake = true;
        public bool waitForFirstFrame = true;
        public bool isLooping;
        public VideoRenderMode renderMode;
        public VideoAspectRatio aspectRatio = VideoAspectRatio.FitHorizontally;
        public VideoAudioOutputMode audioOutputMode = VideoAudioOutputMode.Direct;
        public Camera targetCamera;
        public RenderTexture targetTexture;
        double m_Time;
        bool m_Playing, m_Prepared;

        public bool isPlaying { get { return m_Playing; } }
        public ulong frameCount { get { return m_Prepared && clip != null ? clip.frameCount : 0; } }
        public long frame { get { return m_Prepared && clip != null ? (long)System.Math.Min(m_Time * clip.frameRate, clip.frameCount) : -1; } }
        public double time { get { return m_Time; } set { m_Time = value; } }

        public void Prepare()
        {
            if (m_Prepared || clip == null) return;
            m_Prepared = true;
            // Preparation finishes at once and raises prepareCompleted inside this call, unlike
            // Unity's VideoPlayer, which prepares asynchronously and raises it in a later frame.
            if (prepareCompleted != null) prepareCompleted(this);
        }

        public void Play() { m_Playing = true; }
        public void Pause() { m_Playing = false; }
        public void Stop() { m_Playing = false; m_Prepared = false; m_Time = 0; }

        void OnEnable() { if (playOnAwake) Play(); }

        void Update()
        {
            if (!m_Playing || clip == null) return;
            Prepare();
            m_Time += Time.deltaTime;
            if (m_Time < clip.length) return;
            if (isLooping) m_Time = clip.length > 0 ? m_Time % clip.length : 0;
            else { m_Time = clip.length; m_Playing = false; }
            if (loopPointReached != null) loopPointReached(this);
        }
    }
}
