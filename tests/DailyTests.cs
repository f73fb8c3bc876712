// Daily life: eating and sleeping, dressing up, the shop (decoration, technology), the PC's repair and
// a second PC, courses, study and the exam, work; each with the tutorial steps the code gives it. The player taps the house's
// objects and picks their radial menu's items; values the debug panel sets (hunger, energy, experience, money) are set
// through the same calls.
using System.Linq;
using DAO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class DailyTests
    {
        const string Item = "Common/UISpawner/originalCircularPanel/";
        const string Shop = "PC/monitorAnchor/MONITOR_0(Clone)/uiScaler/UIMonitorShop(Clone)/";
        const string Screens = "Common/UIController/screenscontainer/";

        static TutorialManager Tutorial => Engine.Get().tutorial;

        /// <summary>A new game in house 0 by a player who has finished the tutorial once and skips it.</summary>
        static GamePlayer SkippingTheTutorial(string name, string channelName = null)
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0(name, out _, channelName, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            return p;
        }

        /// <summary>The debug panel's CASA++ (youtuber UPLAY, channel NORVELIANS) n times, then the panel closed (it keeps taps
        /// from the house) and the new house's story popups answered.</summary>
        static GamePlayer InHouse(int house)
        {
            GamePlayer p = SkippingTheTutorial("UPLAY", "NORVELIANS");
            p.Do("click DebugInfoManager/debugButton");
            for (int i = 0; i < house; i++) Assert.Contains("habitacio_marc_house" + (i + 1), p.Do("gui CASA++") + p.Do("wait 10"));
            p.Do("click DebugInfoManager/debugButton");
            for (int i = 0; i < 3; i++) { p.Do("click Common/UIController/canvasPopups/popRival/content/buttonClose"); p.Do("wait 2"); }
            return p;
        }

        static string TapAndPick(GamePlayer p, string obj, int item) => p.Do("tap " + obj) + p.Do("click " + Item + item);

        [Fact]
        public void EatingAtTheDoorAndSleepingInTheBedRestoreTheNeedsAndEndTheirTutorialSteps()
        {
            GamePlayer p = SkippingTheTutorial("Needs Tester");
            YoutuberController y = Engine.Get().youtuber;
            p.Do("wait 1");
            y.hunger = 15;   // hungry in house 0: the eat-out step starts
            p.Do("wait 1");
            Assert.Equal(TutorialManager.PostTutorial.ComerInicio, Tutorial.actualPostTutorialKey);
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.Contains("/4/title [Text] \"OA_Eat\"", p.Do("tap FrontDoor") + p.Do("show"));
            p.Do("click " + Item + 4);
            p.Do("wait 3");
            Assert.Equal(EPlayerStates.PS_ExitHouse, Game.instance.player[0].currentStateEnum);   // to the fridge, eating on the way out
            p.Do("wait 8");
            Assert.True(y.hunger > 99f, "hunger " + y.hunger);
            Assert.True(Tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.ComerInicio));

            y.energy = 15;   // tired: the sleep step starts
            p.Do("wait 1");
            Assert.Equal(TutorialManager.PostTutorial.Dormir, Tutorial.actualPostTutorialKey);
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            TapAndPick(p, "Bed", 0);
            p.Do("wait 6");
            Assert.Equal(EPlayerStates.PS_BedUse, Game.instance.player[0].currentStateEnum);
            p.Do("wait 6");
            Assert.True(y.energy > 99f, "energy " + y.energy);
            Assert.True(Tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.Dormir));
            p.Quit();
        }

        [Fact]
        public void TheSecondHousesFridgeFeedsFromTheFoodScreenAndSellsFood()
        {
            GamePlayer p = InHouse(1);
            Assert.Equal(TutorialManager.PostTutorial.Casa2Inicio, Tutorial.actualPostTutorialKey);
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            TapAndPick(p, "Fridge", 0);
            string food = p.Do("wait 4") + p.Do("show");
            Assert.Contains("UIFood(Clone)/trContent/origianlBoxItem(Clone)/title [Text] \"Juice\"", food);   // the tutorial's three, the one it lets eat
            p.Do("click " + Screens + "UIFood(Clone)/trContent/origianlBoxItem(Clone)[1]/btn");
            p.Do("wait 6");
            Assert.Equal(2, FoodDAO.getNumOwned(3));

            TapAndPick(p, "Fridge", 1);   // buy_food: the shop opens on its food store
            Assert.Contains("UISuperFood(Clone)/trSuperfoodContent/originalItemBox(Clone)/title [Text] \"Pizza\"", p.Do("wait 6") + p.Do("show"));
            p.Do("click " + Shop + "buttonClose");
            p.Do("wait 2");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.True(Tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.Casa2Inicio));

            // The fridge opened again and left for the profile, eating nothing: the eat order ends with the fridge's screen.
            Assert.Contains(Screens + "UIFood(Clone)/buttonClose [Button]", TapAndPick(p, "Fridge", 0) + p.Do("wait 4") + p.Do("show"));
            p.Do("click Common/UIController/canvasHUD/UIGame/buttonProfile");
            p.Do("wait 3");
            Assert.False(Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_Eat));
            Assert.Equal(EPlayerStates.PS_Idle, Game.instance.player[0].currentStateEnum);
            p.Quit();
        }

        [Fact]
        public void ABoughtShirtIsWornFromTheCloset()
        {
            GamePlayer p = SkippingTheTutorial("Dress Tester");
            Tutorial.CancelPostTutorial(TutorialManager.PostTutorial.Fiesta);   // the party's tutorial over: the clothes store opens
            Assert.Contains("/1/title [Text] \"buy_clothes\"", p.Do("tap Closet") + p.Do("show"));
            p.Do("click " + Item + 1);
            p.Do("wait 6");
            p.Do("click " + Shop + "UITobby(Clone)/trTobbyContent/originalItemBox(Clone)[1]/button");
            Assert.Equal(80f, Engine.Get().Money);
            p.Do("click " + Shop + "buttonClose");
            p.Do("wait 3");
            TapAndPick(p, "Closet", 0);
            p.Do("wait 6");
            p.Do("click " + Screens + "UICloset(Clone)/section1");   // the torso's pieces: the old shirt and the new
            Assert.Contains("prefabEditorBoxItem(Clone)/hover/labelName [Text] \"Shirt 1\"", p.Do("show"));
            p.Do("click " + Screens + "UICloset(Clone)/scrollParent/trContent/prefabEditorBoxItem(Clone)[1]");
            p.Do("click " + Screens + "UICloset(Clone)/buttonAccept");
            Assert.Equal(61, Engine.Get().youtuber.avatar.GetPiece(CustomizerDAO.ClothType.torso).Id_cloth);
            p.Quit();
        }

        [Fact]
        public void ADecorationAndACaseBoughtInTheShopArriveAndChangeTheHouseAndThePcsInfo()
        {
            GamePlayer p = SkippingTheTutorial("Shop Tester");
            p.Do("wait 1");
            Engine.Get().youtuber.AddMainExp(YoutuberController.getExperienciePerLevel(4));   // level 4 opens the decoration store
            p.Do("wait 3");
            Assert.Equal(TutorialManager.PostTutorial.Decoracion, Tutorial.actualPostTutorialKey);
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            TapAndPick(p, "PC", 123);
            p.Do("wait 6");
            p.Do("click " + Shop + "uiMain/stores/Decoration/icon");
            Assert.Contains("trIdeaContent/originalItemBox(Clone)/textPrice [Text] \"$50\"", p.Do("wait 3") + p.Do("show"));
            p.Do("click " + Shop + "UIIdea(Clone)/trIdeaContent/originalItemBox(Clone)[0]/button");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.True(Tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.Decoracion));
            Assert.Equal((int)StoreDAO.PuchaseState.Delivering, DecorationDAO.GetOwned().Single(d => d.Id_decoration == 1).Purchasestate);

            p.Do("click " + Shop + "buttonHome");
            p.Do("click " + Shop + "uiMain/stores/Technology/icon");
            Assert.Contains("originalItemBox(Clone)/title [Text] \"pc_case_name_2\"", p.Do("wait 3") + p.Do("show"));
            p.Do("click " + Shop + "UINewejj(Clone)/trNewejjContent/originalItemBox(Clone)[1]/button");   // the better case
            Assert.Equal(0f, Engine.Get().Money);
            p.Do("click " + Shop + "buttonClose");

            for (int parcel = 0; parcel < 2; parcel++)   // the decoration's parcel, then the case's
            {
                for (int i = 0; i < 30 && !Engine.Get().deliverySystem.isShowing; i++) p.Do("wait 10");
                p.Do("tap Parcel/anim_box/box");
                p.Do("click " + Item + 0);   // OA_BoxOpen
                p.Do("wait 6");
            }
            Assert.NotNull(GameObject.Find("DecorationAnchors/plant/plant(Clone)"));   // placed at its anchor
            TapAndPick(p, "PC", 3);   // _info
            string info = p.Do("wait 1") + p.Do("show");
            Assert.Contains("UIInfoPc(Clone)/mainTitle [Text] \"pc_case_name_2\"", info);
            Assert.Contains("UIInfoPc(Clone)/mainRendering [Text] \"2\"", info);
            Assert.Contains("UIInfoPc(Clone)/part1/title [Text] \"pc_monitor_name_1\"", info);   // a row a part, by Model: the keyboard, the monitor...
            p.Quit();
        }

        [Fact]
        public void ABrokenPcIsRepairedInItsTutorialStepsAndThenUpgraded()
        {
            GamePlayer p = SkippingTheTutorial("Repair Tester");
            TComputer pc = Object.FindObjectsOfType<TComputer>().Single(c => c.GetGroup() == 0);
            p.Do("wait 2");
            Engine.Get().techHealth.objects[pc.GetUniqueID()] = 30f;   // the debug panel's PC30%
            p.Do("wait 2");
            Assert.Equal(TutorialManager.PostTutorial.Reparar, Tutorial.actualPostTutorialKey);
            Assert.Contains("/3/title [Text] \"_info\"", p.Do("tap PC") + p.Do("show"));
            p.Do("click " + Item + 3);
            Assert.Contains("UIInfoPc(Clone)/mainTitle [Text] \"pc_case_name_1\"", p.Do("wait 1") + p.Do("show"));
            p.Do("click " + Screens + "UIInfoPc(Clone)/repairButton");   // the technician comes in and repairs it
            p.Do("wait 8");
            Assert.Equal(100f, pc.GetHealth());
            p.Do("wait 6");   // the technician leaves
            TapAndPick(p, "PC", 4);   // update_pc: the technology store
            p.Do("wait 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.True(Tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.Reparar));
            Assert.Contains("UINewejj(Clone)/trNewejjContent", p.Do("wait 6") + p.Do("show"));
            p.Quit();
        }

        [Fact]
        public void TheThirdHousesGhostPcSellsABasicPc()
        {
            GamePlayer p = InHouse(3);
            TComputer second = Object.FindObjectsOfType<TComputer>().Single(c => c.GetGroup() == 1);
            Assert.False(second.IsComplete());
            Engine.Get().AddMoney(400);
            Assert.Contains("[Text] \"basic_pc ($500)\"", p.Do("tap PC2/ghost/GHOST(Clone)/ghost") + p.Do("show"));
            p.Do("click " + Item + 0);
            p.Do("wait 2");
            Assert.True(second.IsComplete());
            Assert.Equal(0f, Engine.Get().Money);
            p.Quit();
        }

        [Fact]
        public void ACourseBoughtAtTheBookshelfEndsWithItsResult()
        {
            GamePlayer p = SkippingTheTutorial("Course Tester");
            TapAndPick(p, "Bookshelf", 0);   // start_course
            p.Do("wait 1");
            p.Do("click " + Screens + "UICourse(Clone)/trContent/origianlBoxItem(Clone)/buttonStartCourse");
            Assert.Equal(0f, Engine.Get().Money);
            p.Do("wait 3");
            Assert.Equal(YoutuberController.YoutuberAction.Coursing, Engine.Get().youtuber.action);
            Engine.Get().SetSpeedFactor(100f);   // the debug panel's x100
            string shown = "";
            for (int i = 0; i < 8 && !shown.Contains("UIResultadoCurso"); i++)
            {
                Engine.Get().youtuber.energy = Engine.Get().youtuber.hunger = 100;   // H+ and E+: the course goes on while rested and fed
                shown = p.Do("wait 10") + p.Do("show");
            }
            Assert.Contains("UIResultadoCurso(Clone)/titulo [Text] \"curso_titulo_1\"", shown);
            Assert.True(Engine.Get().courses.HasCourse((Courses.CourseType)Engine.Get().courses.coursesDAO.First(c => c.Id == 1).Type, Engine.Get().youtuber.GetID()));
            p.Quit();
        }

        [Fact]
        public void TheStudyAndShopTutorialStepsEndAtTheDoorAndThePc()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Study Tester", out _);
            Tutorial.actualTutorialNum = 1;   // the video step done (the video part's)
            Tutorial.NextStep();
            p.Do("wait 1");
            Assert.IsType<TutorialStateEstudiar>(Tutorial.actualTutorial);
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.Contains("/0/title [Text] \"OA_Study\"", p.Do("tap FrontDoor") + p.Do("show"));
            p.Do("click " + Item + 0);
            p.Do("wait 10");   // out studying, back in
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.IsType<TutorialStateTienda>(Tutorial.actualTutorial);
            p.Do("wait 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("wait 1");
            TapAndPick(p, "PC", 123);
            p.Do("wait 6");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("wait 1");
            p.Do("click " + Shop + "buttonClose");
            p.Do("wait 2");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("wait 1");
            Assert.False(Tutorial.istutorialActive);
            Assert.Equal("3", Engine.Get().savegameData.Tutorial);
            p.Quit();
        }

        [Fact]
        public void TheMonthsExamIsTakenThroughTheDoorAndItsMarkShows()
        {
            GamePlayer p = SkippingTheTutorial("Exam Tester");
            TapAndPick(p, "Bookshelf", 2);   // OA_Study at the bookshelf
            p.Do("wait 4");
            Assert.Equal(YoutuberController.YoutuberAction.Studying, Engine.Get().youtuber.action);
            TapAndPick(p, "Bookshelf", 3);   // the next exam's preview
            Assert.Contains("UIInfoExamen(Clone)/labelWeek [Text] \"0\"", p.Do("wait 1") + p.Do("show"));
            p.Do("click " + Screens + "UIInfoExamen(Clone)/buttonClose");
            Assert.Equal(30.5f, ExamDAO.GetNext().Day);   // 31/01/2000, midday
            Engine.Get().SetSpeedFactor(100f);
            string log = "";
            // A month of eating and sleeping (H+ and E+); the popups that come meanwhile (the mum's weekly words on the
            // month's study, a mini-story...) answered as they come, so the exam's mark shows as soon as it is given. An unstudied
            // month's mark (0) brings the mum to take the PC, and its wait screen would hide the mark left open.
            for (int i = 0; i < 300 && !UIController.instance.popupMark.isVisible; i++)
            {
                Engine.Get().youtuber.energy = Engine.Get().youtuber.hunger = 100;
                log += TestGame.AnswerPopup(p) + p.Do("wait 1");
            }
            Assert.Contains("GOTO EXAM", log);
            Assert.Contains("Exit door Exam Tester Exam", log);   // out at the exam (the time-wait screen while it lasts)
            Assert.Contains("Calculating exam mark", log);
            Assert.Contains("canvasPopups/popupMark/labelMarkNum [Text] \"nota_examen_", p.Do("show"));
            p.Quit();
        }

        [Fact]
        public void WorkOpensAfterMumsVisitAndPaysAfterTheTimeOut()
        {
            GamePlayer p = SkippingTheTutorial("Work Tester");
            Assert.DoesNotContain("\"OA_Job\"", p.Do("tap FrontDoor") + p.Do("show"));
            p.Do("click " + Item + "-1");   // the menu's centre closes it
            Engine.Get().narrativa.OnCanGoWorkEvent();   // what mum's visit calls
            Assert.Contains("/1/title [Text] \"OA_Job\"", p.Do("tap FrontDoor") + p.Do("show"));
            p.Do("click " + Item + 1);
            string jobs = p.Do("wait 1") + p.Do("show");
            Assert.Contains("UIWork(Clone)/workContainer/workboxPrefab(Clone)/reward [Text] \"$", jobs);
            float money = Engine.Get().Money;
            p.Do("click " + Screens + "UIWork(Clone)/workContainer/workboxPrefab(Clone)[0]/buttonAccept");
            bool waited = false;   // out at work, the time-wait screen shows while the time passes
            for (int i = 0; i < 12; i++) { p.Do("wait 1"); waited |= UIController.instance.IsScreenLoadedAndActive(UIController.EPopup.TimeWait); }
            Assert.True(waited);
            Assert.True(Engine.Get().Money > money, "no pay");
            Assert.Equal(EPlayerStates.PS_Idle, Game.instance.player[0].currentStateEnum);
            Assert.True(Tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.Trabajar));
            p.Quit();
        }

        [Fact]
        public void AJobBeyondTheEnergyLeftCannotBeTaken()
        {
            GamePlayer p = SkippingTheTutorial("Tired Tester");
            Engine.Get().narrativa.OnCanGoWorkEvent();
            Engine.Get().youtuber.energy = 25;   // 25 x 10 covers a -200 job, not a -400 one
            TapAndPick(p, "FrontDoor", 1);
            p.Do("wait 1");
            var boxes = Object.FindObjectsOfType<UIWorkBox>().Where(b => b.gameObject.activeInHierarchy).ToList();
            Assert.NotEmpty(boxes);
            foreach (UIWorkBox box in boxes)
                Assert.Equal(float.Parse(box.energy.text, System.Globalization.CultureInfo.InvariantCulture) >= -250f, box.buttonAccept.interactable);
            p.Quit();
        }
    }
}
