// The channels' collections: a Gaming player buys a console and a game, gets them, sees them on
// the shelf and sells the console; a Music player (the channel marked bought, as the store stand-in never sells it)
// composes a song, and organises a concert, plays its rhythm minigame and sees its result; and the rules these rest on.
using System.Collections.Generic;
using System.Linq;
using DAO;
using Host;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class CollectionTests
    {
        const string Shop = "PC/monitorAnchor/MONITOR_0(Clone)/uiScaler/UIMonitorShop(Clone)/";
        const string Screens = "Common/UIController/screenscontainer/";
        const string GamingRoom = "ObjectsLoaderChannel/gamingChannelAnchor/CONSOLES_POSITIONER_HOUSE_0(Clone)/";

        /// <summary>A new game of that channel in house 0, its first tutorial skipped (as by a player who has done it once).</summary>
        static GamePlayer NewGame(string channel, string name = "Alex Tester", string channelName = null)
        {
            GamePlayer p = TestGame.NewYoutuberInHouse0(channel, name, out _, channelName, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            return p;
        }

        /// <summary>Runs a test as a Music player: the channel marked bought for it, unpaid again after.</summary>
        static void AsMusicPlayer(System.Action test) => TestGame.Bought(Purchaser.kProductIDNonConsumableMusic, test);

        /// <summary>Waits for each parcel (a fifth of a day, at the fast speed) and opens it: tap the box, OA_BoxOpen.</summary>
        static void OpenParcels(GamePlayer p)
        {
            p.Do("click Common/UIController/canvasHUD/UIGame/uiRec/buttonFastNormal_mobile");
            while (DeliveryDataDAO.GetNotDelivered().Count > 0)
            {
                for (int i = 0; i < 20 && !Engine.Get().deliverySystem.isShowing; i++) p.Do("wait 5");
                Assert.True(Engine.Get().deliverySystem.isShowing, "no parcel came");
                p.Do("tap Parcel/anim_box/box");
                p.Do("click Common/UISpawner/originalCircularPanel/0");
                p.Do("wait 4");
            }
            p.Do("click Common/UIController/canvasHUD/UIGame/uiRec/buttonFastNormal_mobile");   // fast, stopped
            p.Do("click Common/UIController/canvasHUD/UIGame/uiRec/buttonFastNormal_mobile");   // normal
        }

        /// <summary>A video's recording setup (UIVideoCreativity): its three lists at their first option, Next and Start.</summary>
        static void SetUpAndStart(GamePlayer p, string screen)
        {
            string c = Screens + screen + "(Clone)/";
            foreach (string[] drop in new[] { new[] { "dropResolution", "_video_resolution_1" }, new[] { "dropMicFilter", "_mic_filter_1" }, new[] { "dropMicRecording", "_mic_recording_1" } })
            {
                p.Do("click " + c + drop[0]);
                p.Do("click " + c + drop[0] + "/Dropdown List/Item 1: " + drop[1]);
            }
            p.Do("click " + c + "buttonNext");
            p.Do("click " + c + "goPopupName/buttonStart");
        }

        /// <summary>The consoles' shelf's shop: the console bought, then from the shop's home the games' store: Game 2 (the console's).</summary>
        static void BuyConsoleAndItsGame(GamePlayer p)
        {
            Engine.Get().AddMoney(1000, true);
            p.Do("tap " + GamingRoom + "ConsolesCollection");
            p.Do("click Common/UISpawner/originalCircularPanel/1");   // OA_Shop: the consoles' store
            p.Do("wait 6");
            p.Do("click " + Shop + "UIAllConsoles(Clone)/trConsolesContent/originalConsoleItemBox(Clone)/button");
            p.Do("click " + Shop + "buttonHome");
            p.Do("click " + Shop + "uiMain/stores/Games/icon");
            p.Do("wait 1");
            p.Do("click " + Shop + "UIAmazon(Clone)/trAmazingOnContent/game_box_2/boxDigital/button");
            p.Do("click " + Shop + "buttonClose");
        }

        [Fact]
        public void GamingConsoleAndGameBoughtDeliveredShelvedAndTheConsoleSold()
        {
            GamePlayer p = NewGame("Gaming");
            Engine e = Engine.Get();
            BuyConsoleAndItsGame(p);
            Assert.Equal(1100f - 299f - 50f, e.Money, 0);

            OpenParcels(p);
            TConsole console = UnityEngine.Object.FindObjectOfType<TConsole>();
            Assert.Equal(GamingPlatformDAO.GamingPlatform.ConsoleB1G4, console.platform);
            Assert.Equal("ConsoleB1G4", console.transform.parent.name);   // the anchor of the console in use
            Assert.Equal(2, e.gamesShelf.GetInitializedGameBoxesNumber());
            Assert.Contains("\"OA_Collection\"", p.Do("tap " + GamingRoom + "GamesCollection") + p.Do("show"));   // the games' shelf has boxes
            p.Do("click Common/UISpawner/originalCircularPanel/-1");

            p.Do("tap " + GamingRoom + "ConsolesCollection");
            p.Do("click Common/UISpawner/originalCircularPanel/0");   // the collection: the camera zooms to the consoles' shelf
            Assert.Contains(Screens + "UIClosetConsoles(Clone)/closeButton [Button]", p.Do("wait 3") + p.Do("show"));
            p.Do("click " + Screens + "UIClosetConsoles(Clone)/closeButton");

            p.Do("tap " + GamingRoom + "consolesActive/ConsoleB1G4/ConsoleB1G4(Clone)");
            p.Do("click Common/UISpawner/originalCircularPanel/0");   // _sell
            string sell = p.Do("wait 1") + p.Do("show");
            Assert.Contains(Screens + "UISellItem(Clone)/reward [Text] \"$75\"", sell);
            p.Do("click " + Screens + "UISellItem(Clone)/buttonSell");
            Assert.Equal(751f + 75f, e.Money, 0);
            Assert.False(console.gameObject.activeInHierarchy);
            p.Quit();
        }

        [Fact]
        public void AGameOfTheConsoleIsPlayedOnIt()
        {
            GamePlayer p = NewGame("Gaming");
            BuyConsoleAndItsGame(p);
            OpenParcels(p);
            p.Do("tap " + GamingRoom + "GamesCollection");
            p.Do("click Common/UISpawner/originalCircularPanel/0");   // OA_Collection
            p.Do("wait 4");
            Assert.Contains("videoEntryPrefab(Clone)/nombre [Text] \"Game 2\"", p.Do("show"));   // the first box
            p.Do("click " + Screens + "UIGameCollection(Clone)/contentBox/scrollParent/videoEntryPrefab(Clone)/botonCrear");
            p.Do("click " + Screens + "UIGameCollection(Clone)/optionsPanel/botonCrear");
            p.Do("wait 9");
            SetUpAndStart(p, "UICreativity");
            p.Do("wait 3");
            Assert.Equal(EPlayerStates.PS_ConsoleUse, Game.instance.player[0].currentStateEnum);
            Assert.Same(UnityEngine.Object.FindObjectOfType<TConsole>(), Game.instance.player[0].currentOrderQueue.targetObject);
            p.Quit();
        }

        [Fact]
        public void GameCoversAskedInOneFrameAsAListFillsEachShowTheirOwnGame()
        {
            // Two boxes of a list ask for their covers in the same frame (as the shop's games store fills): each cover is
            // captured (its callback follows the capture at once) with its own game's title on the generator.
            GamePlayer p = NewGame("Gaming");
            p.Do("wait 2");
            CaratulaGenerator generator = CaratulaGenerator.Instance;
            var captured = new List<string>();
            foreach (long id in new long[] { 2, 3 })
                generator.GetCaratulaForGame(GamingGameLibraryDAO.GetGameForID(id), null, (tex, data) => captured.Add(id + ": " + generator.titleText.text), false);
            p.Do("wait 1");
            Assert.Equal(new[] { "2: Game 2", "3: Game 3" }, captured);
            p.Quit();
        }

        [Fact]
        public void MusicInstrumentBoughtAndPlacedThenASongComposedOnceTheTalentIsThere() => AsMusicPlayer(() =>
        {
            GamePlayer p = NewGame("Music", "Mia Tester");
            Engine e = Engine.Get();
            e.AddMoney(1000, true);
            p.Do("tap PC");
            p.Do("click Common/UISpawner/originalCircularPanel/123");   // OA_Shop
            p.Do("wait 6");
            p.Do("click " + Shop + "uiMain/stores/Instruments/icon");
            p.Do("click " + Shop + "UIAllInstruments(Clone)/tabs/tab4/button");   // keyboards
            p.Do("wait 1");
            p.Do("click " + Shop + "UIAllInstruments(Clone)/trConsolesContent/originalConsoleItemBox(Clone)/button");
            Assert.Equal(1100f - 150f, e.Money, 0);
            // The music store: an empty radio slot lists the radios to subscribe to; the subscribed radio opens with its songs (a
            // song's button plays it, a second click buys it); the licence panel upgrades the licence. The song's record company
            // is at level 2 (its deeds), so the player still shows it 15% off at the new licence's price.
            CompanyDAO.UnlockCompany(2);
            for (int i = 0; i < 10; i++) CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.AssistToEvent, 2);
            string R = Shop + "UIRadiofy(Clone)/", song = R + "radioInfo/radioInfoWindow/songListContent/songElementPrefab(Clone)/addButton";
            foreach (string line in new[] { "click " + Shop + "buttonHome", "click " + Shop + "uiMain/stores/Music/icon", "wait 2",
                "click " + R + "radioGrid/uiRadioPrefab(Clone)/emptySlot/backgroundEmpty", "wait 1",
                "click " + R + "uiSubscribe/radioWindow/radioListContent/radioPrefab(Clone)/subscribeButtonGO", "wait 1",
                "click " + R + "radioGrid/uiRadioPrefab(Clone)/fullSlot/fullButton", "wait 2", "click " + song, "click " + song, "wait 1",
                "click " + R + "radioInfo/radioInfoWindow/buttonExit", "click " + R + "upgradeLicenseButton", "wait 1",
                "click " + R + "licencePanel/licencePanelButton" })
                p.Do(line);
            float price = RadioDAO.getSongsFromRadio((int)RadioDAO.getSubscribedRadios()[0].Id)[0].Price * 0.85f;
            Assert.Contains(R + "viewer/viewerHolder/songPrice [Text] \"" + LocaleManager.formatMoney(price, 0) + "\"", p.Do("show"));
            p.Do("click " + Shop + "buttonClose");
            for (int i = 0; i < 10; i++)   // the company's unlock and level popups, shown once the shop is closed
                p.Do(GamePlayer.FindByPath("Common/UIController/canvasPopups/popBi") != null ? "click Common/UIController/canvasPopups/popBi/buttonOk" : "wait 1");
            Assert.Single(RadioDAO.getSubscribedRadios());
            Assert.Equal(2, MusicLibraryDAO.getRoyaltyLevel());
            Assert.Single(MusicLibraryDAO.GetActiveSongs(e.current_day), s => MusicSongsOwnedDAO.IsSongOwned((int)s.Id) == StoreDAO.PuchaseState.Delivering);
            Assert.True(e.Money < 950f - 50f);   // the licence's $50 and the song's price

            OpenParcels(p);
            TGenericInstrument piano = UnityEngine.Object.FindObjectsOfType<TGenericInstrument>().Single(i => i.instrument == InstrumentDAO.Instrument.Piano2);
            Assert.Equal("medium0", piano.transform.parent.name);
            Assert.Equal(2, MusicLibraryDAO.GetOwnedSongs(0, -1, -1).Count);

            const string C = Screens + "UIComposition(Clone)/settingsBox/";
            string player = "Youtuber_Mia Tester/root_smr/root/spine";
            Assert.DoesNotContain("_crear_composicion", p.Do("tap " + player) + p.Do("show"));
            p.Do("click Common/UISpawner/originalCircularPanel/-1");
            Assert.True(e.talentController.rankUp((int)TalentTree.TalentType.OriginalSong, true));   // as the talents screen does with a point
            p.Do("tap " + player);
            p.Do("click Common/UISpawner/originalCircularPanel/1");   // _crear_composicion
            p.Do("wait 1");
            p.Do("type " + C + "songNameInputField My Song");
            p.Do("click " + C + "musicalStyleDropdown");
            p.Do("click " + C + "musicalStyleDropdown/Dropdown List/Item 1: song_genre_rock");
            p.Do("set " + C + "rhythmSlider 3");   // rock's melody 6 and rhythm 8 (the sliders run the other way)
            p.Do("click " + C + "crearButton");
            p.Do("click Common/UIController/canvasHUD/UIGame/uiRec/buttonFastNormal_mobile");
            Assert.Contains("resultBox/songNameText [Text] \"My Song\"", p.Do("wait 150") + p.Do("show"));
            p.Do("click " + Screens + "UIComposition(Clone)/resultBox/saveSongButton");
            Music_song composed = MusicLibraryDAO.GetOwnedSongs(0, -1, -1).Single(s => s.Composed == 1);
            Assert.Equal("My Song", composed.Name);
            Assert.Equal(10, composed.Rating);
            p.Quit();
        });

        [Fact]
        public void TheMicrophoneIsNotForSaleAnInstrumentSellsForAQuarterAndLeavesTheRoom() => AsMusicPlayer(() =>
        {
            GamePlayer p = NewGame("Music", "Mia Tester");
            Engine e = Engine.Get();
            e.AddMoney(1000, true);
            e.purchaseInstrument(InstrumentDAO.GetInstrument((long)InstrumentDAO.Instrument.Piano2));   // what the instruments' store calls
            OpenParcels(p);
            const string Room = "ObjectsLoaderChannel/musicChannelAnchor/MusicStudioRoom_0(Clone)/";
            Assert.DoesNotContain("\"_sell\"", p.Do("tap " + Room + "anchorMicro/Micro1(Clone)") + p.Do("show"));
            p.Do("tap " + Room + "medium0/Piano2(Clone)");
            p.Do("click Common/UISpawner/originalCircularPanel/1001");   // _sell
            Assert.Contains(Screens + "UISellItem(Clone)/reward [Text] \"$38\"", p.Do("wait 1") + p.Do("show"));
            p.Do("click " + Screens + "UISellItem(Clone)/buttonSell");
            Assert.Equal(1100f - 150f + 38f, e.Money, 0);
            Assert.False(InstrumentDAO.IsInstrumentOwned((int)InstrumentDAO.Instrument.Piano2));
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<TGenericInstrument>(), i => i.instrument == InstrumentDAO.Instrument.Piano2);

            // With a song bought (what the music store calls) and still on its way, the shelf's song is sold: the shelf
            // opens again with no song.
            e.purchaseSong(MusicLibraryDAO.GetActiveNotOwnedSongs()[0]);
            const string Shelf = Screens + "UIMusicCollection(Clone)/";
            p.Do("tap " + Room + "MusicShelf");
            p.Do("click Common/UISpawner/originalCircularPanel/0");   // _open_music_collection
            p.Do("wait 4");
            p.Do("click " + Shelf + "contentBox/scrollParent/songBox(Clone)/sellButton");
            p.Do("wait 1");
            p.Do("click " + Screens + "UISellItem(Clone)/buttonSell");
            Assert.Equal(0, MusicLibraryDAO.GetOwnedSongsCount());
            p.Do("tap " + Room + "MusicShelf");
            Assert.DoesNotContain("Exception", p.Do("click Common/UISpawner/originalCircularPanel/0") + p.Do("wait 4"));
            Assert.NotNull(GamePlayer.FindByPath(Shelf + "contentBox"));
            Assert.Null(GamePlayer.FindByPath(Shelf + "loadingBox"));
            p.Quit();
        });

        [Fact]
        public void ConcertOrganisedAtTheDoorPlayedInTheHallWithItsResultThenHome() => AsMusicPlayer(() =>
        {
            GamePlayer p = NewGame("Music", "UPLAY", "NORVELIANS");   // the debug panel's save (its speed)
            Engine e = Engine.Get();
            e.AddMoney(1000, true);
            // The story step that opens concerts (NarrativaMusic.Casa2_CrearConcierto, reached in the second house with 500
            // subscribers) as its start does: completed, and its post tutorial started.
            e.narrativa.CompletarPaso((int)NarrativaMusic.EPaso.Casa2_CrearConcierto);
            e.tutorial.StartPostTutorial(TutorialManager.PostTutorial.CrearConcierto);
            p.Do("tap FrontDoor");
            p.Do("click Common/UISpawner/originalCircularPanel/6");   // _door_create_concert
            p.Do("wait 2");
            const string C = Screens + "UIConcert(Clone)/";
            foreach (string line in new[] { "StepOneObject/musicSongGenreDropdown", "StepOneObject/musicSongGenreDropdown/Dropdown List/Item 1: song_genre_rock",
                "StepOneObject/musicSongsDropdown", "StepOneObject/musicSongsDropdown/Dropdown List/Item 1: Song 1",
                "StepOneObject/dateDropdown", "StepOneObject/dateDropdown/Dropdown List/Item 1: _concert_date_weeks",
                "StepOneObject/priceDropdown", "StepOneObject/priceDropdown/Dropdown List/Item 1: $5", "StepOneObject/nextButton",
                "member0/selectedBoxObject/instrumentSelectButton", "member0/instrumentsListBoxObject/contentInstrumentsBoxObject/instrument(Clone)/instrumentButton",
                "StepTwoObject/createButton" })
                p.Do("click " + C + line);
            p.Do("type " + C + "paso3/nameConcertInputField Big Night");
            p.Do("click " + C + "paso3/CreateButton2");
            Assert.Equal(1100f - ConcertDAO.concertSalaPrice[0], e.Money, 0);
            Assert.Contains("\"narrativa_crear_concierto_4\"", p.Do("wait 1") + p.Do("show"));
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.True(e.tutorial.IsPostTutorialfinished(TutorialManager.PostTutorial.CrearConcierto));
            Assert.DoesNotContain("_door_create_concert", p.Do("tap FrontDoor") + p.Do("show"));   // one concert in 15 days
            p.Do("click Common/UISpawner/originalCircularPanel/-1");

            // A week on (the debug panel's speed), the concert's day: dress at the closet, then out of the door to the hall.
            p.Do("click DebugInfoManager/debugButton");
            p.Do("gui x100");
            for (int i = 0; i < 100 && GamePlayer.FindByPath(Screens + "UICloset(Clone)/buttonParty") == null; i++) p.Do("wait 1");
            p.Do("click " + Screens + "UICloset(Clone)/buttonParty");
            Assert.Contains("loadOperation finished Descarga: Sala_Conciertos_00", string.Concat(Enumerable.Range(0, 30).Select(i => p.Do("wait 1"))));
            Assert.Equal(EPlayerStates.PS_PlayMusic, Game.instance.player[0].currentStateEnum);

            // The rhythm minigame: any key ends its tutorial, its countdown starts the song; each note is pressed on its
            // button (the arrow it shows) as it reaches the line, a second apart from the third second on.
            p.Do("key Space");
            string[] pads = { null, "buttonRight", "buttonLeft", "buttonUp", "buttonDown", "buttonAction" };
            p.Do("wait 4");
            for (int note = 0; note < 4; note++)
            {
                p.Do("click MiniJuegoConcierto(Clone)/canvasMinigame/uiBottomObject/" + pads[MiniJuego.instance.bolas[0].direccion]);
                p.Do("wait 0.95");
            }
            Assert.Equal(4, MiniJuego.instance.perfect);
            string result = p.Do("wait 2") + p.Do("show");
            Assert.Contains(Screens + "UIConcertResult(Clone)/hits0 [Text] \"4\"", result);
            Assert.Contains(Screens + "UIConcertResult(Clone)/nameConcertHall [Text] \"Big Night\"", result);
            p.Do("click " + Screens + "UIConcertResult(Clone)/stepSkillsBox/nextStepButton");
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house0", p.Do("click " + Screens + "UIConcertResult(Clone)/stepEconomicBox/readyButton") + p.Do("wait 8"));
            p.Quit();
        });
    }
}
