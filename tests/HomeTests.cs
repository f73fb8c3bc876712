// Issue 12, home (jobs 26-28): a bought item arrives as a parcel that the player opens; the door's house info moves the
// player to the next house (autosaved, entered through its intro), the last move ends the game's story; the HUD's expenses
// screen, two unpaid months end the game and its OK reloads the most recent save.
using DAO;
using Host;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class HomeTests
    {
        const string Shop = "PC/monitorAnchor/MONITOR_0(Clone)/uiScaler/UIMonitorShop(Clone)";
        const string InfoHouse = "Common/UIController/screenscontainer/UIInfoHouse(Clone)";
        const string PopupOk = "Common/UIController/canvasPopups/popRival/content/buttonClose";

        /// <summary>A new game of the debug youtuber in house 0, the tutorial skipped (by a player who has finished it once).</summary>
        static GamePlayer DebugYoutuberInHouse0()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("UPLAY", out _, "NORVELIANS", "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("call UITutorial.SkipTutorial");
            p.Do("call UIMenuConfirmation.OnButtonAccept");
            return p;
        }

        /// <summary>The door's house info (after the story's popups of the house are read; what it shows), then its move
        /// button confirmed; returns what was printed.</summary>
        static string MoveFromTheDoor(GamePlayer p) =>
            HouseInfo(p) + p.Do("click " + InfoHouse + "/move_button") + p.Do("call UIMenuConfirmation.OnButtonAccept");

        static string HouseInfo(GamePlayer p)
        {
            ReadPopups(p);
            p.Do("tap 1200 300");   // the player steps into the room, not to stand between the camera and the door
            p.Do("wait 3");
            return p.Do("tap FrontDoor") + p.Do("click Common/UISpawner/originalCircularPanel/5") + p.Do("wait 1") + p.Do("show");
        }

        /// <summary>House 0 to 1 as a player does: the story step that opens the move (as the debug panel's CASA++ completes
        /// it), the money it asks for ($$ twice: 225), then the door.</summary>
        static string MoveToHouse1(GamePlayer p)
        {
            Engine.Get().narrativa.CompletarPaso((int)NarrativaGaming.EPaso.Casa1_Cambiar);
            string log = p.Do("click DebugInfoManager/debugButton") + p.Do("gui $$") + p.Do("wait 3") + p.Do("gui $$") + p.Do("wait 3");
            log += p.Do("click DebugInfoManager/debugButton") + MoveFromTheDoor(p);
            return log + p.Do("wait 12");
        }

        /// <summary>The player reads the popups shown one after another (their OK button).</summary>
        static void ReadPopups(GamePlayer p)
        {
            for (int i = 0; i < 5; i++)
                if (UIController.instance.popRival.isVisible) p.Do("click " + PopupOk); else p.Do("wait 1");
        }

        [Fact]
        public void AnItemBoughtInTheShopArrivesAsAParcelThatThePlayerOpens()
        {
            GamePlayer p = DebugYoutuberInHouse0();
            p.Do("tap PC");
            p.Do("click Common/UISpawner/originalCircularPanel/123");
            p.Do("wait 8");
            p.Do("click " + Shop + "/uiMain/stores/Technology/icon");
            p.Do("wait 2");
            string log = p.Do("click " + Shop + "/UINewejj(Clone)/trNewejjContent/originalItemBox(Clone)[3]/button") + p.Do("click " + Shop + "/buttonClose");
            Assert.Equal(StoreDAO.PuchaseState.Delivering, (StoreDAO.PuchaseState)TechnologyDAO.GetTechOwned(3).Purchasestate);
            UnityEngine.Transform box = Game.instance.box.transform.Find("anim_box");
            Assert.Equal(UnityEngine.Vector3.zero, box.localScale);   // hidden (scaled to nothing, so not tappable) until it comes
            log += p.Do("wait 170");
            Assert.True(Engine.Get().deliverySystem.isShowing, "no parcel came");
            Assert.Equal(UnityEngine.Vector3.one, box.localScale);
            Assert.Equal(StoreDAO.PuchaseState.Delivered, (StoreDAO.PuchaseState)TechnologyDAO.GetTechOwned(3).Purchasestate);
            p.Do("tap Parcel/anim_box/box");
            Assert.Contains("originalCircularPanel/0/title [Text] \"OA_BoxOpen\"", p.Do("show"));
            log += p.Do("click Common/UISpawner/originalCircularPanel/0") + p.Do("wait 4");
            Assert.DoesNotContain("Exception", log);
            Assert.Equal(StoreDAO.PuchaseState.Purchased, (StoreDAO.PuchaseState)TechnologyDAO.GetTechOwned(3).Purchasestate);
            Assert.False(Engine.Get().deliverySystem.isShowing);
            Assert.Equal(UnityEngine.Vector3.zero, box.localScale);
            p.Quit();
        }

        [Fact]
        public void TheDoorsHouseInfoMovesThePlayerToTheNextHouseAutosavedAndEnteredThroughItsIntro()
        {
            GamePlayer p = DebugYoutuberInHouse0();
            string log = MoveToHouse1(p);
            Assert.Contains(InfoHouse + "/right_house/titleCasa_der [Text] \"_title_casa_1\"", log);
            Assert.Contains(InfoHouse + "/right_house/precioAlq_der [Text] \"$80\"", log);
            Assert.Contains("AutoSave Game Ok", log);
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house1", log);
            Assert.DoesNotContain("Exception", log);
            Assert.Equal(Loader.Escenario.Casa2, Loader.ActualScene);
            Assert.Equal(225f - 160f, Engine.Get().Money);
            Assert.Contains("_auto_", string.Join(" ", SaveGameDataManager.Instance.GetSlots()));
            // The intro has played: it gave the main camera back and is gone.
            Assert.False(UIInfoHouse.changeHouse);
            Assert.True(Game.instance.cameras.mainCamera.enabled);
            Assert.Null(UnityEngine.Object.FindObjectOfType<IntroStartHouseController>());
            p.Quit();
        }

        [Fact]
        public void TheLastMovePlaysTheEndingIntoTheLastHouseWhoseInfoOffersNoNextAndTheCreditsLeadBackThere()
        {
            GamePlayer p = DebugYoutuberInHouse0();
            p.Do("click DebugInfoManager/debugButton");
            for (int house = 1; house <= 4; house++)
                Assert.Contains("loadOperation finished Descarga: habitacio_marc_house" + house, p.Do("gui CASA++") + p.Do("wait 10"));
            p.Do("click DebugInfoManager/debugButton");
            Engine.Get().narrativa.CompletarPaso((int)NarrativaGaming.EPaso.Casa5_NumeroUno);
            Engine.Get().AddMoney(HouseData.moneyReq[5]);
            string log = MoveFromTheDoor(p) + p.Do("wait 12");
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house5", log);
            Assert.Equal(5, Engine.Get().current_house);
            string shown = HouseInfo(p);
            Assert.Contains(InfoHouse + "/left_house/titleCasa_izq [Text] \"_title_casa_5\"", shown);
            Assert.DoesNotContain("right_house", shown);
            Assert.Contains(InfoHouse + "/move_button [Button] (not interactable)", shown);

            // The credits scene, loaded as the debug menu's house step does in the last house: three skips go back to it.
            Game.instance.loading = true;
            Game.currentEngine = Engine.Get();
            log = p.Do("call Loader.LoadScene \"Final Cinematic\"") + p.Do("wait 4");
            Assert.Contains("_locales_credits", log + p.Do("show"));
            for (int i = 0; i < 3; i++) log += p.Do("key Escape");
            log += p.Do("wait 10");
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house5", log);
            p.Quit();
        }

        [Fact]
        public void TheExpensesScreenShowsTheRentAndTwoUnpaidMonthsEndTheGameBackToTheLastSave()
        {
            GamePlayer p = DebugYoutuberInHouse0();
            MoveToHouse1(p);
            ReadPopups(p);
            p.Do("click Common/UIController/canvasHUD/UIGame/barMoney");
            string shown = p.Do("wait 1") + p.Do("show");
            Assert.Contains("UIInfoGastos(Clone)/housePrice [Text] \"$80\"", shown);
            Assert.Contains("UIInfoGastos(Clone)/totalExpenses [Text] \"$80\"", shown);
            Assert.Contains("UIInfoGastos(Clone)/colab0/unavailablePanel/unlock_text", shown);
            p.Do("click Common/UIController/screenscontainer/UIInfoGastos(Clone)/buttonClose");

            Engine.Get().SpendWithoutCheck(Engine.Get().Money);
            p.Do("click DebugInfoManager/debugButton");
            p.Do("gui x100");
            p.Do("click DebugInfoManager/debugButton");
            // The first unpaid month warns (a popup queued behind the new house's tutorial), the second ends the game.
            bool warned = false;
            for (int i = 0; i < 40 && Engine.Get().savegameData.Unpayed < 2; i++)
            {
                p.Do("wait 20");
                warned |= Engine.Get().savegameData.Unpayed == 1;
            }
            Assert.True(warned);
            Assert.Equal(2, Engine.Get().savegameData.Unpayed);
            Assert.True(Engine.Get().game_paused);
            Assert.Contains("textTitle [Text] \"title_game_over_final\"", p.Do("wait 1") + p.Do("show"));

            string log = p.Do("click " + PopupOk) + p.Do("wait 12");
            Assert.Contains("loadOperation finished Descarga: checkpoint_loader", log);
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house1", log);   // the move's autosave
            Assert.Equal(0, Engine.Get().savegameData.Unpayed);
            Assert.Equal(225f - 160f, Engine.Get().Money);
            Assert.True(Engine.Get().current_day < 1f);
            p.Quit();
        }
    }
}
