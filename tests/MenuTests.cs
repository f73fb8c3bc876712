// The menus: the options of both panels (main menu and pause menu) apply, are kept and a language change
// reloads from the splash; Google Play sign-in and the achievements list; the unpaid store panel; the debug panel of
// the UPLAY/NORVELIANS save pressed from the console. Game statics that survive EngineRuntime.Reset are set back by
// TestGame.ToMainMenu; the store's bought products (FakeStore, process-wide) are set back here.
using System.Collections.Generic;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class MenuTests
    {
        const string Pause = "Common/UIController/screenscontainer/UIOptions(Clone)/gameOptions/";

        [Fact]
        public void OptionsApplyAreKeptAndALanguageChangeReloadsFromTheSplash()
        {
            try
            {
                GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Opal Options", out _);
                p.Do("click Common/UIController/canvasHUD/UIGame/uiRec/buttonPause_mobile");
                p.Do("click Common/UIController/screenscontainer/UIOptions(Clone)/mainPanel/buttonOptions");
                p.Do("set " + Pause + "General/sliderMusic 0.25");
                p.Do("click " + Pause + "PC/toggleFullscreen");
                p.Do("click " + Pause + "PC/dropResolution");
                p.Do("click " + Pause + "PC/dropResolution/Dropdown List/Item 0: 1280x720");
                p.Do("wait 0.1");   // the graphics settings apply after two frames
                Assert.Equal(0.25f, GameSettings.f_audioMusic);
                Assert.Equal(1280, Screen.width);
                Assert.False(Screen.fullScreen);

                p.Do("click " + Pause + "General/dropLanguage");
                Assert.Contains("esperando 1 segs", p.Do("click " + Pause + "General/dropLanguage/Dropdown List/Item 1: Español"));
                Assert.Contains("loadOperation finished Descarga: splashscreen", p.Do("wait 3"));
                Assert.Equal("es", LocaleManager.currentLanguage);
                p.Quit();

                // The app started again on the same data (on a full 1920x1080 screen): the menu applies what was kept.
                Screen.SetResolution(1920, 1080, true);
                p = TestGame.ToMainMenu(keepFolder: true);
                Assert.Equal(1280, Screen.width);
                Assert.False(Screen.fullScreen);
                p.Do("click UIMainController/uiMain/buttonOptions");
                string shown = p.Do("wait 1") + p.Do("show");
                Assert.Contains("uiOptionsGame/General/dropLanguage/captionText [Text] \"Español\"", shown);
                Assert.Contains("uiOptionsGame/General/sliderMusic [Slider] 0.25", shown);
                Assert.Contains("uiOptionsGame/PC/toggleFullscreen [Toggle] off", shown);
                Assert.Contains("uiOptionsGame/PC/dropResolution/captionText [Text] \"1280x720\"", shown);
                p.Do("click UIMainController/uiOptionsGame/PC/toggleInputKeyboard");   // the input in use stays on (its group)
                Assert.Contains("uiOptionsGame/PC/toggleInputKeyboard [Toggle] on", p.Do("show"));
                p.Quit();
            }
            finally
            {
                Screen.SetResolution(1920, 1080, true);   // the screen of the other tests
            }
        }

        [Fact]
        public void SignInOutAndTheUnlockedAchievementIsListed()
        {
            GamePlayer p = TestGame.ToMainMenu();   // the menu signs in once a run; its Init unlocks the welcome achievement
            Assert.Contains("infoButtonGoogle [Text] \"Sign out from Google\"", p.Do("show"));
            Assert.Contains("YOUR_ACHIEVEMENT_ID_01 unlocked", p.Do("click UIMainController/uiMain/buttonAchievements"));

            p.Do("click UIMainController/uiMain/buttonGoogle");
            Assert.False(GooglePlayGamesManager.Instance.Authenticated);
            Assert.Contains("infoButtonGoogle [Text] \"Sign in with Google\"", p.Do("show"));
            Assert.Contains("Login successful!", p.Do("click UIMainController/uiMain/buttonGoogle"));
            Assert.Contains("infoButtonGoogle [Text] \"Sign out from Google\"", p.Do("show"));
            p.Quit();
        }

        [Fact]
        public void StorePanelRefusesAndHidesWhatIsOwned()
        {
            var bought = (Dictionary<string, string>)typeof(UnityEngine.Purchasing.FakeStore)
                .GetField("bought", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            const string Shop = "UIMainController/uiMain/uiShopIAPs/parentBox/";
            try
            {
                GamePlayer p = TestGame.ToMainMenu();
                Assert.Contains("Callback: Purchase Music Channel failed", p.Do("click " + Shop + "musicBox/buttonBuy"));
                Assert.Contains("Callback: Purchase Cooking Channel failed", p.Do("click " + Shop + "cookingBox/buttonBuy"));
                Assert.NotNull(GamePlayer.FindByPath(Shop + "musicBox"));
                Assert.Contains("call: no public FakeStore.MarkBought", p.Do("call FakeStore.MarkBought " + Purchaser.kProductIDNonConsumableMusic));
                Assert.False(Purchaser.instance.IsChannelPurchased(ChannelDAO.ChannelType.Music));   // a typed line buys nothing

                UnityEngine.Purchasing.FakeStore.MarkBought(Purchaser.kProductIDNonConsumableMusic);
                p.Do("click UIMainController/uiMain/buttonOptions");   // the main screen leaves and comes back: the panel is enabled again
                p.Do("wait 1");
                p.Do("key Cancel");
                p.Do("wait 1");
                Assert.Null(GamePlayer.FindByPath(Shop + "musicBox"));
                Assert.NotNull(GamePlayer.FindByPath(Shop + "cookingBox/buttonBuy"));
                p.Quit();
            }
            finally
            {
                bought.Remove(Purchaser.kProductIDNonConsumableMusic);   // unpaid again for the other tests
                Engine.MusicChannelPurchased = false;
            }
        }

        [Fact]
        public void DebugPanelButtonsPressedByTheirText()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("UPLAY", out string channelName, "NORVELIANS");
            Assert.Equal("NORVELIANS", channelName);
            Assert.Contains("gui: no GUI button 'SUBS+' was drawn", p.Do("gui SUBS+"));   // hidden until its button is pressed
            p.Do("click DebugInfoManager/debugButton");
            Assert.Contains("[GUI.Button] \"SUBS+\"", p.Do("gui"));
            p.Do("gui SUBS+");
            Assert.Equal(25, ChannelDAO.getChannel().Subscribers);
            float money = Engine.Get().Money, xp = Engine.Get().youtuber.GetCurrentMainExp();
            p.Do("gui $$");   // half the money, once its effect reaches the HUD
            p.Do("gui XP!");   // the experience up to the next level, once its effect ends
            p.Do("wait 3");
            Assert.Equal(money * 1.5f, Engine.Get().Money);
            Assert.True(Engine.Get().youtuber.GetCurrentMainExp() > xp);
            p.Quit();
        }

        [Fact]
        public void DebugPanelIsOnlyForTheDebugSave()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("UPLAY", out _, "Other Channel");
            Assert.Null(GamePlayer.FindByPath("DebugInfoManager/debugButton"));
            Assert.Contains("gui: no GUI button 'SUBS+' was drawn", p.Do("gui SUBS+"));
            p.Quit();
        }
    }
}
