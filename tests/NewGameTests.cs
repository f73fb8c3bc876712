// A new game as the player meets it: splash -> main menu -> New -> intro -> character creation, where the paid
// channel card stays locked while unpaid and a blank name keeps the game from starting, played with the same
// command lines as the console start.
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
            Assert.Contains("Intro Cinematic 2", p.Do("click UIMainController/uiMain/buttonNew"));
            Assert.Contains("loadOperation finished Descarga: characterCreation", p.Do("wait 6"));
            p.Do("click Canvas/UICCMain/uiEditor/buttonNext");
            p.Do("click Canvas/UICCMain/uiPersonality/PerkBox2");
            Assert.Equal(YoutuberDAO.Perks.Enrollado, UnityEngine.Object.FindObjectOfType<CharacterCreation>().selectedPerks);
            p.Do("click Canvas/UICCMain/uiPersonality/buttonNext");
            return p;
        }

        [Fact]
        public void BlankNameKeepsTheGameFromStarting()
        {
            GamePlayer p = ToChannelStep();
            p.Do("click Canvas/UICCMain/uiChannels/buttonNext");   // no card clicked: the free one
            Assert.Equal(ChannelDAO.ChannelType.Gaming, Engine.InitialChannelType);
            p.Do("type Canvas/UICCMain/uiName/inputText");
            p.Do("wait 1");
            Assert.DoesNotContain("newstate=4", p.Do("click Canvas/UICCMain/uiName/buttonNext"));
            Assert.Contains("uiName/buttonNext [Button] (not interactable)", p.Do("show"));

            p.Do("type Canvas/UICCMain/uiName/inputText Ann");
            p.Do("wait 1");
            p.Do("click Canvas/UICCMain/uiName/buttonNext");
            Assert.Contains("youtuber name: Ann", p.Do("click Canvas/alertPanel/acceptButton"));
            p.Quit();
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
