// Stand-in for UnityEngine.Animator and its companions (engine): the animator keeps its parameters,
// triggers and current state per layer; the state's normalized time advances each frame (a state's tag is
// taken to be its name, since no state machine data exists). A trigger that the controller's transitions
// name takes the base layer to that state on the next update, as an Any State transition does (an integer set to a
// value works as the trigger "name=value"), and the layer is in transition for the editor's default duration (0.25 s
// at the animator's speed: an avatar frozen behind a paused screen stays in it); a state the controller's exits name
// leads on to the next one when its clip has played once (an exit-time transition). No clips play, but a clip's
// animation events are sent to the object's components when the state's time passes them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public class Avatar : Object { }

    public class AnimationEvent
    {
        public string functionName;
        public string stringParameter;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
        /// <summary>Transitions from any state: trigger name -> the state it leads to.</summary>
        public Dictionary<string, string> transitions = new Dictionary<string, string>();
        /// <summary>Transitions at the end of a state's clip: state name -> the state that follows.</summary>
        public Dictionary<string, string> exits = new Dictionary<string, string>();
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        public AnimationClip clip { get { return m_Clip; } }
        public float weight { get { return m_Clip != null ? 1f : 0f; } }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name, m_Path, m_Tag;
        internal float m_NormalizedTime, m_Length, m_Speed;
        internal bool m_Loop;
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_Name || h == m_Path; }
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_Tag; }
        public int shortNameHash { get { return m_Name; } }
        public int fullPathHash { get { return m_Path; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public bool loop { get { return m_Loop; } }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        // One entry per layer: the state the layer is in and the time spent in it.
        class Layer { public string name; public int hash; public float time; }

        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        readonly Dictionary<int, Layer> m_Layers = new Dictionary<int, Layer>();
        bool m_Playback = true;
        // Time left of the base layer's transition that a trigger started.
        float m_Blend;
        const float TransitionDuration = 0.25f;

        public RuntimeAnimatorController runtimeAnimatorController;
        public Avatar avatar;
        public float speed = 1f;
        public bool applyRootMotion;
        public bool logWarnings = true;
        public AnimatorCullingMode cullingMode;
        public bool isInitialized { get { return runtimeAnimatorController != null && isActiveAndEnabled; } }

        // Unity's hash of a name is its CRC-32.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        // An animator whose object is inactive plays no controller: its trigger is dropped, as the engine's is.
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { if (gameObject.activeInHierarchy) m_Bools[id] = true; }
        public void ResetTrigger(string name) { m_Bools[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { m_Bools[id] = false; }
        public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
        public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; SetTrigger(name + "=" + value); }
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return m_Ints.TryGetValue(id, out v) ? v : 0; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Enter(stateName, StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Enter(null, stateNameHash, layer, normalizedTime);
        }

        void Enter(string name, int hash, int layer, float normalizedTime)
        {
            Layer l = GetLayer(layer < 0 ? 0 : layer);
            bool same = l.hash == hash;
            l.hash = hash;
            if (name != null || !same) l.name = name ?? ClipName(hash);
            if (!float.IsNegativeInfinity(normalizedTime)) l.time = normalizedTime * ClipLength(l.name);
            else if (!same) l.time = 0f;
            m_Playback = true;
        }

        Layer GetLayer(int layer)
        {
            Layer l;
            if (!m_Layers.TryGetValue(layer, out l)) m_Layers[layer] = l = new Layer { name = "", hash = StringToHash("") };
            return l;
        }

        AnimationClip FindClip(string name)
        {
            if (runtimeAnimatorController == null || name == null) return null;
            foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                if (c != null && c.name == name) return c;
            return null;
        }

        string ClipName(int hash)
        {
            if (runtimeAnimatorController != null)
                foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                    if (c != null && StringToHash(c.name) == hash) return c.name;
            return null;
        }

        float ClipLength(string name)
        {
            AnimationClip c = FindClip(name);
            return c != null && c.length > 0f ? c.length : 1f;
        }

        // A controller with no clip list is a placeholder whose states are not known: any state is taken.
        public bool HasState(int layerIndex, int stateID)
        {
            if (runtimeAnimatorController == null) return false;
            return runtimeAnimatorController.animationClips.Length == 0 || ClipName(stateID) != null || GetLayer(layerIndex).hash == stateID;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Layer l = GetLayer(layerIndex);
            float len = ClipLength(l.name);
            AnimationClip c = FindClip(l.name);
            return new AnimatorStateInfo
            {
                m_Name = l.hash, m_Path = l.name != null ? StringToHash("Base Layer." + l.name) : l.hash, m_Tag = l.hash,
                m_NormalizedTime = l.time / len, m_Length = len, m_Speed = speed, m_Loop = c == null
            };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip c = FindClip(GetLayer(layerIndex).name);
            return c == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { m_Clip = c } };
        }

        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
        public bool IsInTransition(int layerIndex) { return layerIndex == 0 && m_Blend > 0f; }
        public void StopPlayback() { m_Playback = false; }

        // The animation system updates after the scripts' Update, as the engine does: every script sees the same state in a
        // frame, and two characters that wait for each other to be idle trigger their animations in the same frame.
        void LateUpdate()
        {
            if (runtimeAnimatorController != null)
                foreach (KeyValuePair<string, string> t in runtimeAnimatorController.transitions)
                    if (GetBool(t.Key)) { ResetTrigger(t.Key); if (GetLayer(0).name != t.Value) m_Blend = TransitionDuration; Play(t.Value, 0); }
            if (m_Blend > 0f) m_Blend -= Time.deltaTime * speed;
            if (!m_Playback) return;
            foreach (Layer l in m_Layers.Values)
            {
                float from = l.time;
                l.time += Time.deltaTime * speed;
                AnimationClip c = FindClip(l.name);
                if (c == null) continue;
                foreach (AnimationEvent e in c.events)
                    if ((from < e.time || (from == 0f && e.time <= 0f)) && l.time >= e.time)
                        gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
            }
            Layer b = GetLayer(0);
            string next;
            if (runtimeAnimatorController != null && b.name != null && runtimeAnimatorController.exits.TryGetValue(b.name, out next)
                && b.time >= ClipLength(b.name))
                Play(next, 0);
        }
    }
}
