// Stand-in for UnityEngine.Time and Debug (engine): frame time advanced by EngineRuntime with a fixed step and
// Time.timeScale; Debug.Log* prints one line each to EngineRuntime.Output, drawing calls do nothing.
using System;
using UnityEngine.Internal;

namespace UnityEngine
{
    public class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Advance grows this by the simulated step, so it tracks simulated frames rather than
        /// wall-clock time as Unity's realtimeSinceStartup does.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad => time - EngineRuntime.s_LevelLoadTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            unscaledTime += step;
            realtimeSinceStartup += step;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; }
    }

    public class Debug
    {
        static void Write(string prefix, object message) => EngineRuntime.Output.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context)
        {
            string trace = exception.StackTrace ?? "";
            string[] lines = trace.Split('\n');
            string where = lines.Length > 0 ? lines[0].Trim() : "";
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message + (where.Length > 0 ? " (" + where + ")" : ""));
        }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        /// <summary>
        /// Does nothing in this stub, where Unity pauses the editor.
        /// </summary>
        public static void Break() { }
    }
}
