// Smoke test of the engine stand-in and the host: a test-only scene with a test-only component.
using System.Collections;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SmokeProbe : MonoBehaviour
    {
        public SmokeProbe other;
        public Transform anchor;
        void Awake() { Debug.Log("awake anchor=" + anchor.name); }
        IEnumerator Start() { yield return new WaitForSeconds(0.5f); Debug.Log("half a second"); }
        public void Say(string text) { Debug.Log("say " + text); }
    }

    [Collection("engine")]
    public class EngineSmokeTests
    {
        [Fact]
        public void LoadsTableSceneRunsMessagesAndCommands()
        {
            Scenes.Table["test-smoke"] = new[] { Scenes.O("Probe", typeof(SmokeProbe).FullName) };
            GamePlayer p = TestGame.New();
            Assert.Contains("awake anchor=anchor", p.Start("test-smoke"));
            Assert.Contains("half a second", p.Do("wait 0.6"));
            Assert.Contains("say hello world", p.Do("call Tests.SmokeProbe.Say hello world"));
            Scenes.Table.Remove("test-smoke");
        }
    }
}
