// Stand-in for UnityEngine.MonoBehaviour (engine): coroutines and Invoke, run by the frame loop of EngineRuntime.
using System.Collections;
using System.Reflection;
using UnityEngine.Internal;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {

        public Coroutine StartCoroutine(IEnumerator routine) => EngineRuntime.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineRuntime.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return EngineRuntime.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(Coroutine routine) => EngineRuntime.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => EngineRuntime.StopCoroutines(this, c => c.m_Root == routine);
        public void StopCoroutine(string methodName) => EngineRuntime.StopCoroutines(this, c => c.m_MethodName == methodName);
        public void StopAllCoroutines() => EngineRuntime.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => EngineRuntime.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineRuntime.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineRuntime.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => EngineRuntime.CancelInvoke(this, methodName);
        public bool IsInvoking() => EngineRuntime.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => EngineRuntime.IsInvoking(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
