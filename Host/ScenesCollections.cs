// The channels' collections: the cover generator, the gaming room's shelf (game boxes, console
// anchors, the consoles collection) and its consoles, the music room's shelf and instruments, their screens (consoles
// collection, selling, songs collection and a song video's options, composing, the concert and its result) and the concert
// halls with their rhythm minigame.
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The game/song/recipe cover renderer (CaratulaGenerator.Instance loads it from Resources): a camera, the
        /// background and side strip quads (their materials are copied in Awake), the title and the channel's groups.</summary>
        static Obj CoverGenerator() => O("GameCaratulaGenerator", "UnityEngine.Camera", "CaratulaGenerator",
            Mesh("bgRenderer"), Mesh("conRenderer"), O("titleText", "UnityEngine.UI.Text", "UnityEngine.UI.Outline"),
            O("gamingGroup"), O("musicGroup"), O("cocinaGroup", O("cocina_ingrediente1", "UnityEngine.SpriteRenderer"),
                O("cocina_ingrediente2", "UnityEngine.SpriteRenderer"), O("cocina_ingrediente3", "UnityEngine.SpriteRenderer"),
                O("cocina_ingrediente_special", "UnityEngine.SpriteRenderer")));

        /// <summary>The gaming platforms the data sells (Gaming_platform.csv), but the PC, which ObjectsLoaderComputer places.</summary>
        static readonly string[] Consoles = { "ConsoleB1G4" };

        /// <summary>A console (ObjectsLoaderConsoles.CreateConsole loads Gaming/GamingPlatforms/NAME): its menu sells it; its
        /// renderer's size lays it on the shelf.</summary>
        static Obj Console(string platform) => Box(Mesh(platform, "TConsole(platform=" + platform + ")", "OutlineObject"), 0.5f, 0.3f, 0.4f)
            .With("associatedTelevision", null).With("player", null).With("trStart", null).With("trDuoPassive", null).With("goCameraWhenUsed", null).With("cameraWebRT", null);

        /// <summary>Adds the collections' parts to the gaming room prefab (ChannelRoom): the game boxes (GameShelf fills one
        /// per owned game), the console anchors on the shelf (consolesRefs, the loader's shelfConsoles) and in use (each
        /// named as its platform), where the player plays, the cameras, and the consoles collection at its own spot.</summary>
        static void GamingRoom(Obj room)
        {
            room.Components[room.Components.IndexOf("ObjectsLoaderConsoles")] = "ObjectsLoaderConsoles(shelfConsoles=@consolesRefs)";
            room.Components[room.Components.IndexOf("GameShelfGaming")] = "GameShelfGaming(colliderFirstShelves=@GamesCollection, colliderSecondShelves=@ConsolesCollection)";
            room.Children.Add(O("boxesShelfParent", Many(4, i => Mesh("box" + i))));
            room.Children.Add(At(O("consolesRefs", Consoles.Select(c => O(c)).ToArray()), -3.4f, 1f, 1.2f));
            room.Children.Add(At(O("consolesActive", Consoles.Select(c => O(c)).ToArray()), 0.9f, 0.5f, 3.2f));
            foreach (string spot in new[] { "consoleStartAction", "portableStartAction", "tabletStartAction" })
            {
                room.Children.Add(At(O(spot), 0.9f, 0f, 2.5f));
                room.Children.Add(At(O(spot + "Pasive"), 0.3f, 0f, 2.5f));
            }
            room.Children.Add(Inactive(O("cameraConsolesAndMobile", "UnityEngine.Camera")));
            room.Children.Add(Inactive(O("cameraPortablesAndTablets", "UnityEngine.Camera")));
            room.Children.Add(Inactive(Webcam("webCameraConsolesAndMobile")));
            room.Children.Add(Inactive(Webcam("webCameraPortablesAndTablets")));
            room.Children.Add(Inactive(O("movingCamera", "UnityEngine.Camera")));
            room.Children.Add(At(O("endFirstCameraTransform"), -2f, 1.5f, 1f));
            room.Children.Add(At(O("endSecondCameraTransform"), -3.4f, 1.5f, 0f));
            room.Children.Add(Furniture("ConsolesCollection", "TCollectionConsoles", -3.4f, 1.2f, 1f, 2f, 0.5f, At(O("trStart"), 0f, 0f, -1f)));
        }

        /// <summary>The instruments the data sells or gives (Instrument_data.csv: the microphone every music game starts with, a
        /// keyboard), named as their InstrumentDAO.Instrument (ObjectsLoaderMusic loads Musica/Instruments/NAME).</summary>
        static readonly string[] Instruments = { "Micro1", "Piano2" };

        /// <summary>An instrument: its first child holds the pose it takes on its anchor; its menu sells it.</summary>
        static Obj Instrument(string instrument) => Box(Mesh(instrument, "TGenericInstrument(instrument=" + instrument + ")", "OutlineObject", O("pose")), 0.6f, 1f, 0.6f)
            .With("player", null).With("trStart", null).With("trDuoPassive", null).With("goCameraWhenUsed", null).With("cameraWebRT", null)
            .With("assignedPlaySeat", null).With("requiredPlaySeat", null);

        /// <summary>Adds the music room's parts to its prefab (ChannelRoom): the song boxes, a playing seat with its camera spots,
        /// the instrument anchors by size (the microphone's and the chroma's own), the duet's second seat, the cameras and the
        /// music shelf at its own spot.</summary>
        static void MusicRoom(Obj room)
        {
            room.Children.Add(O("boxesShelfParent", Many(4, i => Mesh("box" + i))));
            room.Children.Add(At(O("seat0", "ObjectsLoaderMusic_SeatDefinition(positionActive=@positionActive)", O("positionActive"),
                O("cameraPositionSmallInstruments"), O("cameraPositionBigInstruments")), 0.5f, 0f, 2.6f).With("positionPasive", null).With("isBeingUsed", null));
            room.Children.Add(At(O("dueto", "ObjectsLoaderMusic_PasiveSeat", O("actionPosition"), O("taburete"), O("peana"), O("anchorMedium"), O("anchorBig"),
                O("cameraPositionSmallInstruments"), O("cameraPositionBigInstruments")), 1.2f, 0f, 2.6f));
            room.Children.Add(At(O("anchorMicro"), -1.6f, 0f, 3.4f));
            room.Children.Add(At(O("anchorCroma"), -2.6f, 0f, 3.4f));
            room.Children.Add(Inactive(O("cameraInstrument", "UnityEngine.Camera")));
            room.Children.Add(Inactive(Webcam("webCameraInstrument")));
            room.Children.Add(Furniture("MusicShelf", "TMusicShelf", -3.4f, 1.2f, 1f, 2f, 0.5f, At(O("trStart"), 0f, 0f, -1f)));
            room.Components[room.Components.IndexOf("ObjectsLoaderMusic")] = "ObjectsLoaderMusic(instrumentStartActions=*, duetoSpot=@dueto)";
            room.With("anchorsSmall", new[] { At(O("small0"), 0.9f, 0f, 3.0f) }).With("anchorsMedium", new[] { At(O("medium0"), -0.4f, 0f, 2.9f) })
                .With("anchorsBig", new[] { At(O("big0"), 3.2f, 0f, 3.4f) });
        }

        /// <summary>The consoles collection (the camera's zoom to the consoles shelf opens it): close, and the shop.</summary>
        static Obj ConsolesScreen() => Screen("UIClosetConsoles", "UIConsolesCollection",
            Button("closeButton", "UIConsolesCollection.OnButtonClose"), Button("shopButton", "UIConsolesCollection.OnButtonShop"));

        /// <summary>Selling a console, game, song, instrument or recipe: what it is, the price paid back, confirm or cancel.</summary>
        static Obj SellScreen() => Screen("UISellItem", "UISellItem", Text("textSell"), Text("reward"), Text("initialCost"),
            Img("sellPhoto"), Img("sellLogo"), Button("buttonSell", "UISellItem.ButtonConfirmSell"), Button("buttonCancel", "UISellItem.ButtonCancel"));

        /// <summary>A dropdown (Scenes.Dropdown) whose changes call the handler.</summary>
        static Obj Dropdown(string name, string handler)
        {
            Obj d = Dropdown(name);
            d.Components[0] = d.Components[0].TrimEnd(')') + ", onValueChanged=" + handler + ")";
            return d;
        }

        /// <summary>Composing a song (the player's own menu opens it once the OriginalSong talent is there): the name (typed or
        /// random), the style, melody and rhythm (1-10), create; then the result with its stars, save or discard.</summary>
        static Obj CompositionScreen() => Screen("UIComposition", "UIComposition",
                O("settingsBox", O("songNameInputField", "UnityEngine.UI.InputField(onValueChanged=UIComposition.Check)"),
                    Dropdown("musicalStyleDropdown", "UIComposition.Check"),
                    O("melodySlider", "UnityEngine.UI.Slider").With("m_Min", 1f).With("m_Max", 10f).With("m_Whole", true),
                    O("rhythmSlider", "UnityEngine.UI.Slider").With("m_Min", 1f).With("m_Max", 10f).With("m_Whole", true),
                    Img("BackGroundSlider1"), Img("BackGroundSlider2"),
                    Button("randomButton", "UIComposition.OnClickGenerateRandomName"), Button("crearButton", "UIComposition.StartThinking"),
                    Button("closeButton", "UIComposition.ButtonClose")),
                Inactive(O("resultBox", Text("songNameText"), Img("songImage"), Img("musicalStyleImage"), Text("musicalStyleText"),
                    Button("discardSongButton", "UIComposition.DiscardSong"), Button("saveSongButton", "UIComposition.SaveSong"))))
            .With("rateSong", Many(5, i => O("star" + i, "UnityEngine.UI.Image", "UnityEngine.Animator")))
            .With("imageGenere", Sprites("genre", 11));

        /// <summary>A band member's box of the concert planner: the member (disabled, selectable or selected) and the button that
        /// opens the list of owned instruments (one box cloned per instrument, its button picks it).</summary>
        static Obj BandBox(int i) => O("member" + i, "UIConcertCollaboratorBox", O("disabledBoxObject"), O("selectableBoxObject"),
            O("selectedBoxObject", Text("nameText"), Img("avatarImage"), Text("levelText"), Text("instrumentNameText"), Img("instrumentImage"),
                Button("instrumentSelectButton", "UIConcertCollaboratorBox.ShowInstrumentsBox")),
            Inactive(O("instrumentsListBoxObject", O("contentInstrumentsBoxObject"), Button("closeButton", "UIConcertCollaboratorBox.HideInstrumentsBox"))))
            .With("instrumentBoxPrefab", O("instrument", "UIConcertInstrumentBox", O("instrumentObject"), Img("instrumentImage"), O("instrumentFavObject"),
                Text("instrumentNameText"), Text("instrumentLevelText"), O("instrumentLevelSlider", "UnityEngine.UI.Slider"), O("instrumentSelectedObject"),
                Button("instrumentButton", "UIConcertInstrumentBox.AddInstrument")));

        /// <summary>The concert planner (the door's "_door_create_concert"): step one the venue (tabs by ranking; its toggles),
        /// the genre, song, date and ticket price, next; step two each member's instrument (the player's first), next; step
        /// three the name (typed or random) and create. The venue toggles and the members' boxes stand beside the steps.</summary>
        static Obj ConcertScreen()
        {
            Obj[] venues = Many(3, i => O("typeConcert" + i, "UnityEngine.UI.Toggle(onValueChanged=UIConcert.concertTypeSelected:" + i + ")"));
            return Screen("UIConcert", "UIConcert(paso1=@StepOneObject, paso2=@StepTwoObject)",
                    O("StepOneObject", Text("TabTitle"), Img("PlaceImage"), Text("MusicosText"), Text("AforoText"), Text("AlquilerText"),
                        Button("tabLeft", "UIConcert.LBClick"), Button("tabRight", "UIConcert.RBClick"),
                        Dropdown("musicSongGenreDropdown", "UIConcert.FiltroCancionPorGenero"), Dropdown("musicSongsDropdown", "UIConcert.CheckStepOne"),
                        Dropdown("dateDropdown", "UIConcert.CheckStepOne"), Dropdown("priceDropdown", "UIConcert.CheckStepOne"), Dropdown("preorderDropdown"),
                        O("recConcertToggle", "UnityEngine.UI.Toggle"), Text("recConcertText"), Inactive(O("recHover")), Text("dificultadText"),
                        O("dificulty1"), O("dificulty2"), O("dificulty3"), O("difficultySlider", "UnityEngine.UI.Slider"),
                        Button("nextButton", "UIConcert.Next"), Button("closeButton", "UIConcert.ButtonClose")),
                    Inactive(O("StepTwoObject", Button("createButton", "UIConcert.Next2"), Button("backButton", "UIConcert.Back"))),
                    Inactive(O("paso3", O("nameConcertInputField", "UnityEngine.UI.InputField(onValueChanged=UIConcert.OnChangeValues)"),
                        Button("randomNameConcertButton", "UIConcert.OnClickGenerateRandomName"), O("randomButton"),
                        Button("CreateButton2", "UIConcert.ConcertCreate"), Button("backButton", "UIConcert.Back"))))
                .With("typeConcertToggle", venues).With("activeDropdown", Many(6, i => O("activeDropdown" + i))).With("localesImages", Sprites("venue", 3))
                .With("infoCollaboratorBox", Many(5, BandBox));
        }

        /// <summary>The concert's results (the minigame's end shows it): score, hits of each kind, chain and mark, next; then the
        /// tickets, subscribers and money, and ready, which goes home.</summary>
        static Obj ConcertResultScreen() => Screen("UIConcertResult", "UIConcertResult", Text("titleConcert"), Text("nameConcertHall"), Text("nameTypeConcert"),
                O("stepSkillsBox", Text("totalScoreText"), Text("chainText"), Img("resultRankImage"), Button("nextStepButton", "UIConcertResult.Next")),
                Inactive(O("stepEconomicBox", O("teloneroBox"), Text("subsResultText"), Text("resultTaquillaText"), Text("preOrderResultText"),
                    Text("totalSellResultText"), Text("expenseResultText"), Text("ticketOfficeResultText"), Text("merchandisingResultText"),
                    Text("totalResultText"), Button("readyButton", "UIConcertResult.ButtonClose"))))
            .With("scoreMiniGameText", Many(5, i => Text("hits" + i))).With("listRankSprites", Sprites("mark", 8));

        /// <summary>A note of the rhythm minigame (cloned along the track): its looks, normal and in a combo, held or not, and
        /// one arrow per direction (1 right, 2 left, 3 up, 4 down, 5 the action button).</summary>
        static Obj Note() => O("bola", "bola", O("notaEstadoNormal"), Inactive(O("notaEstadoCombo")), Inactive(O("notaPequeEstadoNormal")),
                Inactive(O("notaPequeEstadoCombo")), Inactive(O("barraEstadoNormal", "UnityEngine.SpriteRenderer")),
                Inactive(O("barraEstadoCombo", "UnityEngine.SpriteRenderer")), O("actionButton", "UnityEngine.SpriteRenderer"))
            .With("direcciones", Many(5, i => O("direccion" + (i + 1), "UnityEngine.SpriteRenderer")));

        /// <summary>The concert's rhythm minigame (Concierto.minigameMusica): the notes' track (spawner) moves past the
        /// pulsador with the song; its intro animator ends its countdown by starting the game (Inicializar); the tutorial waits
        /// for any key or tap; the on-screen buttons are the player's fingers (left, right, up, down, action).</summary>
        static Obj MiniGame() => O("MiniJuegoConcierto", "UnityEngine.Animator(runtimeAnimatorController=CuentaAtras<CuentaAtras;CuentaAtras>Inicializar)",
                "MiniJuego(animaIntroController=@)", O("spawner"), O("pulsador"), O("linea"), O("cam", "UnityEngine.Camera"),
                SoundPlayer("soundConcert"), O("clipMaker", "ClipMaker"),
                Canvas("canvasMinigame", Inactive(O("canvasTutorial", Text("textTutorial"))),
                    O("uiTopObject", Text("puntosTxt"), Text("aciertosSeguidosTxt"), O("barraDeTiempo", "UnityEngine.UI.Slider")),
                    O("uiCenterObject", Text("contadorAtras"), O("feedbackTextAnim", "UnityEngine.Animator"), O("feedbackCircleAnim", "UnityEngine.Animator"),
                        O("estadoNormal")),
                    O("uiBottomObject", Pad("buttonLeft", HandlerButtonType.HBT_LEFT), Pad("buttonRight", HandlerButtonType.HBT_RIGHT),
                        Pad("buttonUp", HandlerButtonType.HBT_UP), Pad("buttonDown", HandlerButtonType.HBT_DOWN), Pad("buttonAction", HandlerButtonType.HBT_FIRE))))
            .With("bola", Note()).With("concertDats", null);

        /// <summary>An on-screen button of the minigame: pressing it plays that direction.</summary>
        static Obj Pad(string name, HandlerButtonType type) => O(name, "UnityEngine.UI.Image", "MinigameConciertoHandler(buttonType=" + type + ")");

        /// <summary>A concert hall (Sala_Conciertos_00..02; Game.OnPlayerExitDoor loads it for a concert of that venue): the
        /// persistent root, the player's spawn, the cameras, an instruments loader (the band's instruments are its copies),
        /// and the stage (Concierto): an instrument spot per member, the audience's and friends' places, the concert cameras
        /// and the minigame.</summary>
        static Obj[] ConcertHall() => GameScene(new[]
        {
            O("PlayerSpawn", "PlayerSpawn(isMainPlayer=true)"),
            O("GenerateYoutubers", "GenerateYoutubers"),
            O("CameraControllers", "CameraControllers", At(Tagged(O("mainCamera", "UnityEngine.Camera", "CameraMove"), "MainCamera"), 0f, 4.24f, -4.24f, 45f)
                .With("target", null)).With("ActiveCamera", null).With("PreviousCamera", null),
            O("ObjectsLoaderMusic", "ObjectsLoaderMusic").With("duetoSpot", null),
            O("Concierto", "Concierto", "PlayerSoundManager", AudioSourcePrefab(),
                    O("peoplePublicContainer"), O("peopleFriendsContainer"),
                    O("instrumentSpotsContainer", At(O("spot0", "ConciertoInstrumentosSpot", O("spotSmall"), O("spotMedium"), O("spotBig"),
                        O("actionSmall"), O("actionMedium"), O("actionBig"), Inactive(O("taburete")), Inactive(O("mediumStand"))), 0f, 0f, 2f)),
                    Inactive(O("camerasAnimator", "UnityEngine.Animator", O("firstConcertCamera", "UnityEngine.Camera"))))
                .With("minigameMusica", MiniGame()),
        });

        /// <summary>A song's box of the music collection (one cloned per owned song): its cover, name, stars, trend and licence
        /// views; create a video of it, sell it, and its licence window (open, renew, close).</summary>
        static Obj SongBox(string name) => O(name, "UICollectionSongInfo", Img("caratula"), Img("genero"), Text("nombre"), Text("discografica"),
                Text("trendValue"), Button("botonCrear", "UICollectionSongInfo.OnOK"), Button("sellButton", "UICollectionSongInfo.OpenSellMenu"),
                O("conLicencia", Text("remainingViews"), Img("remainingViewsBar")), O("sinLicencia"),
                Inactive(O("licenciaWindow", Text("licenciaTitle"), Text("licenciaName"), Text("licenciaVisualizaciones"), Text("licenciaButtonText"),
                    Img("licenciaIcon"))),
                Button("openLicenceGo", "UICollectionSongInfo.onClickOpenLicence"), Inactive(Button("renewLicenceGo", "UICollectionSongInfo.onClickRenoveLicence")),
                Inactive(Button("closeLicenceGo", "UICollectionSongInfo.onClickCloseLicence")))
            .With("stars", Many(5, i => Img("star" + i))).With("trend", Many(3, i => O("trend" + i)))
            .With("licenseColors", new[] { UnityEngine.Color.green, UnityEngine.Color.yellow, UnityEngine.Color.red }).With("barviewColors", Sprites("bar", 3));

        /// <summary>The options of a song's video (UICollectionSongOptions, the box's create opens it): the video type (cover,
        /// original song, lesson, videoclip, duet: each box locked by its talent), the instrument (one box per owned one), the
        /// genre, the duet's partner, the last videos' results, and create.</summary>
        static Obj SongOptions()
        {
            string[] genres = System.Enum.GetNames(typeof(MusicLibraryDAO.MusicSongGenre));
            Obj panel = O("optionsPanel", "UICollectionSongOptions(info=@info, botonCrear=@botonCrear)", SongBox("info"),
                    Button("botonCrear", "UICollectionSongOptions.ButtonSelectSong"),
                    Button("videotypeBut", "UICollectionSongOptions.OpenBox"), O("AnimVideoTypeBoxx", "UnityEngine.Animator"), O("inactiveSelect"),
                    O("activeSelect", Img("imageChosen"), Text("textChosen"), Text("numVideosOfSelected")),
                    Button("instrumentBut", "UICollectionSongOptions.OpenInstrumentBox"), O("AnimInstrumentBoxx", "UnityEngine.Animator"),
                    O("inactiveInstrumentSelect"), O("activeInstrumentSelect", Img("imageChosenInstr"), Text("textChosenInstr"), Text("numVideosOfSelectedInstr")),
                    Text("titleInstrument"),
                    Button("genreBut", "UICollectionSongOptions.OpenGenreBox"), O("AnimGenreBoxx", "UnityEngine.Animator"), O("inactiveGenreSelect"),
                    O("activeGenreSelect", Img("imageChosenGenre"), Text("textChosenGenre"), Text("numVideosOfSelectedGenre")), Text("titleGenre"),
                    Inactive(O("colabPanel", Button("colabBut", "UICollectionSongOptions.OpenInstrumentColabBox"), O("AnimColabBoxx", "UnityEngine.Animator"),
                        O("inactiveColabSelect"), O("activeColabSelect", Img("imageChosenColab"), Text("textChosenColab"), Text("numVideosOfSelectedColab")),
                        Text("titleColab"))),
                    Inactive(O("colabBox")), Inactive(O("videoBox")), Inactive(O("instrumentBox")), Inactive(O("genreBox")))
                .With("boxes", Many(5, i => Button("type" + i, "UICollectionSongOptions.SelectVideoType:" + i)))
                .With("numberVideos", Many(5, i => Text("numVideos" + i))).With("lockets", Many(5, i => Img("locket" + i)))
                .With("selecteds", Many(5, i => O("selected" + i))).With("imageTypes", Many(5, i => Img("imageType" + i)))
                .With("textTypes", Many(5, i => Text("textType" + i))).With("veryGoods", Many(5, i => O("veryGood" + i))).With("goods", Many(5, i => O("good" + i)))
                .With("bads", Many(5, i => O("bad" + i)))
                .With("focusBox", Many(5, i => O("focus" + i))).With("interrogationText", Many(5, i => Text("interrogation" + i)))
                .With("filledImage", Many(5, i => Img("filled" + i))).With("successBox", Many(5, i => O("success" + i))).With("failBox", Many(5, i => O("fail" + i)))
                .With("videotypeText", Many(5, i => Text("videotype" + i)))
                .With("instrumentItems", Many(Instruments.Length, i => Button("instrument" + i, "UIBoxInstrumentSelect.onClickInstrument",
                    "UIBoxInstrumentSelect", O("selected"), Img("icon"), Text("numText"), Text("instrumentText"), Img("disabled"), Img("iconFab"))))
                .With("colabInstruments", Many(Instruments.Length, i => Button("colabInstrument" + i, "UIBoxInstrumentSelect.onClickInstrument", "UIBoxInstrumentSelect")))
                .With("genreItems", Many(genres.Length, i => Button(genres[i], "UIBoxMusicGenre.onClickGenre", "UIBoxMusicGenre",
                    O("selected"), Img("icon"), Text("numText"), Text("genreText"), Text("hoverText"), Img("disabled"))))
                .With("genreImages", Sprites("genre", genres.Length));
            return Inactive(panel);
        }

        /// <summary>The music collection (the music shelf's "_open_music_collection"): a tab of song boxes, the store, close, and
        /// the options of the song picked for a video.</summary>
        static Obj MusicCollectionScreen() => Screen("UIMusicCollection", "UISongsCollection(videoEntryPrefab=@songBox)", O("loadingBox"),
                O("contentBox", O("scrollParent")), O("libraryPanel"), O("tabs"), Button("storeButton", "UISongsCollection.OnButtonStore"),
                Button("closeButton", "UISongsCollection.OnButtonClose"), O("PADBox"), Inactive(O("renovarLicenciaPAD")), SongOptions(), Inactive(SongBox("songBox")))
            .With("tab", O("tab", "UnityEngine.UI.Button", O("highlight")));

        /// <summary>The recording setup of a music video (UIController.ShowCreativityScreen for the music channel): the video
        /// part's setup (ScenesVideo.cs) with the chroma's list and its bonuses, and the marks of no chroma or no videoclip.</summary>
        static Obj CreativityMusic()
        {
            Obj o = Creativity();
            o.Name = "UICreativityMusic";
            foreach (string field in new[] { "dropCroma", "textDropCromaScript", "textDropCromaActing" }) o.Values.Remove(field);
            o.Children.AddRange(new[] { SetupDrop("dropCroma", "ChangedCroma"), Figure("textDropCromaScript"), Figure("textDropCromaActing"),
                O("sinCroma"), Text("textoCroma"), Inactive(O("noVideoclip")) });
            return o;
        }

        static partial void AddCollections()
        {
            Prefabs["New_GUI/Music/MusicCreativity/UICreativityMusic"] = CreativityMusic();
            // The concert's song: the story's first (MiniJuego.cancionNarrativa) or an owned song's, one of three per genre
            // (AudioCore2.GenerarCancion), the rock of the data's song: a blank sound of its length (the rhythm minigame reads its
            // notes from Midis/CLIP_1 beside it).
            foreach (string song in new[] { "blues_1", "rock_1", "rock_2", "rock_3" }) Assets["Midis/" + song] = new UnityEngine.AudioClip { name = song, length = 8f };
            for (int hall = 0; hall < 3; hall++) Table["Sala_Conciertos_0" + hall] = ConcertHall();
            Prefabs["New_GUI/Music/MusicConcert/UIConcert"] = ConcertScreen();
            Prefabs["New_GUI/Music/MusicConcert/UIConcertResult"] = ConcertResultScreen();
            Prefabs["New_GUI/Music/MusicComposicion/UIComposition"] = CompositionScreen();
            Prefabs["New_GUI/Music/MusicLibrary/UIMusicCollection"] = MusicCollectionScreen();
            Prefabs["New_GUI/UIClosetConsoles/UIClosetConsoles"] = ConsolesScreen();
            Prefabs["New_GUI/UISellItem/UISellItem"] = SellScreen();
            Prefabs["Prefabs/GameCaratulaGenerator"] = CoverGenerator();
            foreach (string c in Consoles) Prefabs["Gaming/GamingPlatforms/" + c] = Console(c);
            foreach (string i in Instruments) Prefabs["Musica/Instruments/" + i] = Instrument(i);
            for (int house = 0; house < 6; house++)
            {
                GamingRoom(Prefabs["Gaming/CONSOLES_POSITIONER_HOUSE_" + house]);
                MusicRoom(Prefabs["Musica/MusicStudioRoom_" + house]);
            }
        }
    }
}
