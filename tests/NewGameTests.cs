// Issue 4 as the player meets it: splash -> main menu -> New -> intro -> character creation, where the paid
// channel card stays locked while unpaid, played with the same command lines as the console start.
// Game statics that survive EngineRuntime.Reset are set back by TestGame.ToMainMenu; the store's bought products
// (FakeStore, process-wide) are set back here.
using System.Collections.Generic;
using System.Reflection;
using Host;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class NewGameTests
    {
        static GamePlayer ToChannelStep()
        {
            GamePlayer p = TestGame.ToMainMenu();
            Assert.Contains("Intro Cinematic 2", p.Do("call UIMain.OnButtonNewClicked"));
            Assert.Contains("loadOperation finished Descarga: characterCreation", p.Do("wait 6"));
            p.Do("call UICCMain.OnButtonNext");
            p.Do("click Canvas/UICCMain/uiPersonality/PerkBox2");
            Assert.Equal(YoutuberDAO.Perks.Enrollado, UnityEngine.Object.FindObjectOfType<CharacterCreation>().selectedPerks);
            p.Do("call UICCMain.OnButtonNext");
            return p;
        }

        [Fact]
        public void MusicCardLockedUntilBought()
        {
            var bought = (Dictionary<string, string>)typeof(UnityEngine.Purchasing.FakeStore)
                .GetField("bought", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            try
            {
                GamePlayer p = ToChannelStep();
                Assert.Contains("Purchase Music Channel failed", p.Do("click Canvas/UICCMain/uiChannels/Music"));
                Assert.NotEqual(ChannelDAO.ChannelType.Music, Engine.InitialChannelType);
                Assert.Contains("\"_NEW_EVENT\"", p.Do("show"));

                UnityEngine.Purchasing.FakeStore.MarkBought(Purchaser.kProductIDNonConsumableMusic);
                p.Do("click Canvas/UICCMain/uiChannels/Music");
                Assert.Equal(ChannelDAO.ChannelType.Music, Engine.InitialChannelType);
                p.Quit();
            }
            finally
            {
                bought.Remove(Purchaser.kProductIDNonConsumableMusic);   // unpaid again for the other tests
            }
        }
    }
}
