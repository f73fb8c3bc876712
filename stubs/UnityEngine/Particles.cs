// Stand-in for UnityEngine.ParticleSystem (engine): a plain holder that knows whether it is playing and
// how many particles it was asked to emit; nothing is simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing;
        int m_Count;
        public bool playOnAwake = true;
        public bool enableEmission = true;
        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }

        ParticleSystem[] Tree(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }

        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Tree(withChildren)) p.m_Playing = true; }
        public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Tree(withChildren)) p.m_Playing = false; }
        public void Pause(bool withChildren = true) { foreach (ParticleSystem p in Tree(withChildren)) p.m_Playing = false; }
        public void Clear(bool withChildren = true) { foreach (ParticleSystem p in Tree(withChildren)) p.m_Count = 0; }
        public void Emit(int count) { m_Count += count; }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem p in Tree(withChildren)) if (p.m_Playing || p.m_Count > 0) return true;
            return false;
        }
    }
}
