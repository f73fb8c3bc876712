// The events part of the scene table: the popups of visitors, mini-stories and the rival (UIController's popBi, popRival,
// popMiniHistorias, placed by ScenesHUD.cs's Popups()), the event screens and the event scenes.
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The character's states that the visitors' chains wait for (SceneBuilder.Controller form): the mum's scolding
        /// (she leaves it on her own time, the player stands humiliated until then), pocket money, congratulations, present,
        /// taking and giving back the monitor (their clips' events take it from the desk and put it back); the technician's
        /// repair; the cupid's arrow (in, shot, out). Each but the scolding returns to idle once played.</summary>
        const string VisitorStates = "bronca<bronca;humiliated<humiliated;paga<paga;paga=>idle;congratulate<congratulate;congratulate=>idle;" +
            "present<present;present=>idle;giveMonitor<give_monitor;giveMonitor>OnAnimationEventDropMonitor;giveMonitor=>idle;" +
            "takeMonitor<take_monitor;takeMonitor>OnAnimationEventGrapMonitor;takeMonitor=>idle;" +
            "anim_technician_repair<repair;anim_technician_repair=>idle;anim_arrow_in<in;anim_arrow_in=>idle;anim_arrow_shot<shoot;" +
            "anim_arrow_shot=>idle;anim_arrow_out<out;anim_arrow_out=>idle";

        static partial void AddEvents()
        {
            // A guest holding a drink (PlayerDrinkState), and each sip, which goes back to holding it.
            CharacterStates += ";" + VisitorStates + ";drinkIdle<drinkIdle;drink<drink;drink=>drinkIdle";
            // A drink in the hand (party guests), the sign over a seller or the photocall.
            FactoryItemNames.AddRange(new[] { "vasotubo", "player_alert_sign" });
            // The disco (Discoteca): friends dance beside the player, guests stand at the other spawns and one of them may sell
            // what the player lacks (goStore shows then); the dance floor and idle spots are where the party's dancers go. Where a
            // company's guest may come (the disco, the photocalls, the fairs, the presentation, the yacht) an interview (or at the
            // photocalls and fairs a vlog) is recorded: the video's steps panel (ScenesVideo.cs) is there, as in the houses.
            Table["discoteca"] = Venue(O("Discoteca", "Discoteca"), VideoSteps(),
                Positions(new[] { Spot(-1f, 2f), Spot(1f, 2f) }, new[] { Spot(-3f, 0f), Spot(3f, 0f) }),
                Spawn("SpawnGuest0", -2f, 1f, "aiPlayer=Party"), Spawn("SpawnGuest1", 2f, 1f, "aiPlayer=Party"),
                Spawn("SpawnGuest2", 0f, 3f, "aiPlayer=Party"), Spawn("SpawnSeller", 3f, 3f, "aiPlayer=None, sellsStuff=true"));

            // The photocall before the cinema (and after a presentation, "Photocall Eventos"): guests pose at the spawns, the
            // player poses at the photocall (TPoseFor, its camera flashes) and goes in (or out) through the door (TEventExiter).
            Table["Photocall"] = Venue(O("Photocall", "Photocall"), PhotocallObjects());
            Table["Photocall Eventos"] = Venue(O("Photocall", "Photocall"), PhotocallObjects());

            // The cinema (CineMobile, the mobile build's): five rows of eight seats (TMovieSeat, side by side 0.6 m apart, so
            // each finds its neighbours; up to 35 extras take seats), the entrance the friends come in by, the lights on and off.
            Table["cinema"] = Venue(O("Cinema", "CineMobile").With("cinemaLightsOn", new AmbientCinema { objectsList = new System.Collections.Generic.List<UnityEngine.GameObject>() })
                    .With("cinemaLightsOff", new AmbientCinema { objectsList = new System.Collections.Generic.List<UnityEngine.GameObject>() }),
                new[] { Positions(new Obj[0], new Obj[0]) }.Concat(Many(40, i => Seat("Seat" + i, -2.1f + 0.6f * (i % 8), 0f + 1f * (i / 8)))).ToArray());

            // The fairs (Presentacio): stands where guests play, interviewers and the interviewed, idle spots, friends' spots, the
            // retro console sellers (the console on sale shows on the consoles loader's shelf), the professional's spot; the
            // console logo's material.
            for (int n = 1; n <= 3; n++)
                Table["convenciones" + n] = Venue(O("Fair", "Presentacio", "PlayerSoundManager", AudioSourcePrefab())
                        .With("matConsoleLogo", new UnityEngine.Material((UnityEngine.Shader)null) { name = "consoleLogo" })
                        .With("positionsIdle", new[] { Spot(-3f, 3f, "idle0"), Spot(-2f, 3f, "idle1") })
                        .With("friendPositions", new[] { Spot(-1f, -1f, "friend0") })
                        .With("positionsPlay", new[] { Spot(2f, 3f, "play0"), Spot(3f, 3f, "play1") })
                        .With("positionsInterviewer", new[] { Spot(-3f, 0f, "interviewer0") })
                        .With("positionsInterviewePassive", new[] { Spot(-3f, 1f, "interviewed0") })
                        .With("positionsStores", new[] { Spawn("store0", 3f, 0f, "sellsConsole=true, sellsGames=true, aiPlayer=None") })
                        .With("segurata", null),
                    At(O("positionPro"), 0f, 0f, 4f), VideoSteps(),
                    O("ObjectsLoaderConsoles", "ObjectsLoaderConsoles(shelfConsoles=@shelf)", At(O("shelf", O("ConsoleB1G1")), 3f, 1f, 0.5f)));

            // The presentation (Actes): the presenter's stand, the extras' seats, the items shown (a console from the consoles
            // loader); the audience stands (no seat list).
            Table["sala_actes"] = Venue(O("Actes", "Actes(trItem=@trItem, trItemDos=@trItemDos, trItemDosGame=@trItemDosGame, trEntrance=@trEntrance, trSpeech=@trSpeech)",
                    "PlayerSoundManager", AudioSourcePrefab(), Spot(0f, 3f, "trItem"), Spot(1f, 3f, "trItemDos"), Spot(1f, 3f, "trItemDosGame"), Spot(0f, -4f, "trEntrance"),
                    At(O("trSpeech", "TActionObject"), 0f, 0f, 3.5f))
                    .With("trActesExtras", Many(6, i => At(O("extra" + i, "TActionObject"), -2.5f + i, 0f, -1.5f)))
                    .With("lights", new Obj[0]), O("ObjectsLoaderConsoles", "ObjectsLoaderConsoles"), VideoSteps());

            // The yacht party (Barco): as the disco, with the seller's store.
            Table["barco"] = Venue(O("Yacht", "Barco"), VideoSteps(), Positions(new[] { Spot(-1f, 2f), Spot(1f, 2f) }, new[] { Spot(-3f, 0f) }),
                Spawn("SpawnGuest0", -2f, 1f, "aiPlayer=Party"), Spawn("SpawnGuest1", 2f, 1f, "aiPlayer=Party"),
                Spawn("SpawnSeller", 3f, 3f, "aiPlayer=None, sellsStuff=true"));

            // The award ceremony (PrizeGiveAway): the player's stand-in customised as the player, the presenter, the three
            // trophies (100k, 1M, 10M subscribers).
            Table["entrega premio"] = Venue(O("Awards", "PrizeGiveAway(player=@player, animChicaMona=@presenter)", "PlayerSoundManager", AudioSourcePrefab(),
                    Dressed("player"),
                    O("presenter", "UnityEngine.Animator"))
                .With("prizes", Many(3, i => O("prize" + i))));

            // The wedding (Wedding: a cinematic): the couple and the guests are copies of the character template, the guests
            // seated; the camera's animator plays it; the couple's controllers.
            Table["Cinematica Boda"] = Venue(O("Wedding", "Wedding(animatorCamera=@weddingCamera)", O("weddingCamera", "UnityEngine.Animator"))
                .With("originalPlayer", Dressed("originalPlayer"))
                .With("trSitPositions", Many(16, i => Spot(-3.5f + (i % 8), 1f + (i / 8), "sit" + i)))
                .With("activeRuntimeController", SceneBuilder.Controller("wedding_active"))
                .With("passiveRuntimeController", SceneBuilder.Controller("wedding_passive")));

            Prefabs["New_GUI/UICompleteEvent/UICompleteEvent"] = CompleteEventScreen();
            Prefabs["New_GUI/UIGame/UIInfoMission"] = MissionBrief();

            // The visitors who come through the door (Game.cLoadNeededPlayers loads them in the houses): the mum and the
            // technician are characters like the player's, dressed as they come (not customised: their animator has the
            // character's controller already).
            Prefabs["Prefabs/Player_final_mom"] = Visitor("Player_final_mom");
            Prefabs["Prefabs/Player_final_technician"] = Visitor("Player_final_technician");
            // The cupid's arrow through the window (houses 0 and 1): its animation hides the HUD, shoots (the PC's health drops),
            // shows the HUD again and ends, which gives the camera back.
            for (int house = 0; house < 2; house++)
                Prefabs["Prefabs/ArrowAnimationHabitacion" + house] = O("ArrowAnimationHabitacion" + house, "ArrowPrefabsEventListener",
                    "UnityEngine.Animator(runtimeAnimatorController=>OnHideUI;=>shot;shot>OnAnimationArrowShoot;shot=>out;out>OnShowUI;out=>end;end>OnAnimationFinished)")
                    .With("soundManager", null);
        }

        /// <summary>A visitor's prefab: the character (Player) whose root animator has the character's controller and the clip
        /// events' receiver (CharacterAnimationEventsHandler, which customising adds to the other characters).</summary>
        static Obj Visitor(string name)
        {
            Obj o = Player();
            o.Name = name;
            Obj root = o.Children.First(c => c.Name == "root_smr");
            root.Components.Add("CharacterAnimationEventsHandler");
            root.With("runtimeAnimatorController",
                (System.Func<object>)(() => UnityEngine.Resources.Load<UnityEngine.RuntimeAnimatorController>("Animator/Bip Controller")));
            return o;
        }

        /// <summary>A cinema seat at (x, z), facing the screen.</summary>
        static Obj Seat(string name, float x, float z) => At(Box(O(name, "TMovieSeat", "OutlineObject"), 0.5f, 1f, 0.5f), x, 0f, z).With("goCameraWhenUsed", null).With("associatedPlayer", null).With("player", null);

        /// <summary>The photocall's objects: the guests' spawns (posing or drinking), the photocall with its flashes and the door.</summary>
        static Obj[] PhotocallObjects() => new[]
        {
            Spawn("SpawnGuest0", -3f, -1f, "aiPlayer=PhotoCall, onlyPose=true"), Spawn("SpawnGuest1", 3f, -1f, "aiPlayer=PhotoCall, drink=true"),
            Spawn("SpawnGuest2", 0f, 2.5f, "aiPlayer=PhotoCall"), VideoSteps(),
            Furniture("Photocall", "TPoseFor(theCollider=@, animatorCameraFlash=@flashes)", -1.5f, 0.5f, 2f, 2f, 0.5f, At(O("trStart"), 0f, 0f, -1f),
                Inactive(O("goFXCameraFlash")), O("flashes", "UnityEngine.Animator(runtimeAnimatorController=slow;med;high)"))
                .With("associatedSecurity", null).With("goCameraWhenUsed", null).With("sound", null),
            Furniture("Exit", "TEventExiter", 1.5f, 0.5f, 1.5f, 2f, 0.5f, At(O("trStart"), 0f, 0f, -1f)).With("goCameraWhenUsed", null),
        };

        /// <summary>The event's completion screen (UICompleteEventScreen, shown by Place.cEnd before the player goes home; the next
        /// scene's loading hides it): the event's name, the comments (copies of the comment template, one at a time, with arrows)
        /// and three boxes for the new friends (arrows when there are more).</summary>
        static Obj CompleteEventScreen() => Screen("UICompleteEvent", "UICompleteEventScreen(numberComment=@BoxComments/numberComment)",
            Text("labelNameEvent"), Img("imageIcon"),
            O("BoxComments", O("trContent"), Text("numberComment"),
                Inactive(O("prefabComment", "UICompleteEventComment(comment=@comment, photo=@photo, user=@user)", "UnityEngine.Animator",
                    "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UICompleteEventComment.ButtonClick)", Text("comment"), Img("photo"), Text("user"))),
                Button("commentsArrowLeft", "UICompleteEventScreen.OnButtonPrevComment"), Button("commentsArrowRight", "UICompleteEventScreen.OnButtonNextComment")),
            Button("friendArrowLeft", "UICompleteEventScreen.ButtonFriendPrev"), Button("friendArrowRgiht", "UICompleteEventScreen.ButtonFriendNext"))
            .With("friendBoxes", Many(3, i => O("friendBox" + i, "UICompleteEventFriendBox(imageAvatar=@imageAvatar, labelName=@labelName, labelLevel=@labelLevel)",
                "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UICompleteEventFriendBox.ButtonClick)", Img("imageAvatar"), Text("labelName"), Text("labelLevel"))));

        /// <summary>The HUD's counter of an outing's time left (UIGame.uiTopEvents, shown at the venues while the party lasts) with
        /// its leave-now button, which asks whether to go home.</summary>
        static Obj TopEventCounter() => Inactive(O("uiTopEvents", "UITopEventCounter", Text("timeLeftBox"),
            Button("buttonIrseYa", "UITopEventCounter.ButtonIrseYa")));

        /// <summary>The brief of a story offered by a popup (UIMissionHover, UIController.ShowMissionBrief: an event, a commission, an
        /// outside video): its title, texts, rewards and time left; accept, cancel or hand it to a collaborator.</summary>
        static Obj MissionBrief() => Screen("UIInfoMission", "UIMissionHover", Text("window_title"), Text("title"), Text("description"),
            O("boxRewards", O("rewardCashObj", Text("rewardCash")), O("rewardXPObj", Text("rewardXP"))),
            O("boxObjectives", Text("objective"), Text("progress")),
            Button("boxAccept", "UIMissionHover.AcceptStory"), Button("boxCancel", "UIMissionHover.CancelStory"),
            Button("boxAssign", "UIMissionHover.AssignStory"));

        /// <summary>A spot on a venue's floor (x, z).</summary>
        static Obj Spot(float x, float z, string name = "spot") => At(O(name), x, 0f, z);

        /// <summary>A guest's spawn point (PlayerSpawn with its settings, e.g. "aiPlayer=Party").</summary>
        static Obj Spawn(string name, float x, float z, string settings) => At(O(name, "PlayerSpawn(" + settings + ")"), x, 0f, z);

        /// <summary>The anchors the party's characters use (ActionPositions): the dance floor, the idle spots and the entrance.</summary>
        static Obj Positions(Obj[] danceFloor, Obj[] discoIdle) => O("ActionPositions", "ActionPositions", Spot(0f, -4f, "trDoorEntrance"))
            .With("trStartingPlayer", null).With("trDanceFloor", danceFloor).With("trDiscoIdle", discoIdle);

        /// <summary>
        /// A venue (an event scene that Game.OnPlayerExitDoor loads): what Game's loading finds there (the persistent interface
        /// root, whose copy starts it, the cameras, the player's spawn, the portrait makers), its floor
        /// (a tap walks there), its Place, which sets the event up, and the objects the place and its characters use.
        /// </summary>
        static Obj[] Venue(Obj place, params Obj[] objects) => GameScene(new[]
        {
            PortraitRenderer(),
            O("GenerateYoutubers", "GenerateYoutubers"),
            TapCamera(),
            O("GameCursorController", "GameCursorController"),
            O("FXPool", "FXPool"),
            At(Box(O("Floor", "TFloor"), 10f, 0.1f, 10f), 0f, -0.1f, 0f),
            Spawn("PlayerSpawn", 0f, -2f, "isMainPlayer=true"),
            place,
        }.Concat(objects).ToArray());

        /// <summary>The two-button popup (UIGenericPopupBi, shown for HOMO, BI and MARKET popups: a visitor's or friend's
        /// message with its photo): OK and Cancel answer its callback.</summary>
        static Obj PopupBi() => Inactive(O("popBi", "UIGenericPopupBi(" +
                "labelButtonOk=@buttonOk/labelButtonOk, labelButtonCancel=@buttonCancel/labelButtonCancel)",
            Img("image"), Text("textTitle"), Text("textDes"),
            Button("buttonOk", "UIGenericPopupBi.OnButtonOk", Text("labelButtonOk")),
            Button("buttonCancel", "UIGenericPopupBi.OnButtonCancel", Text("labelButtonCancel"))));

        /// <summary>The rival's (old me's) popup: a portrait render, the title in its box (hidden when there is no title),
        /// the message and the close button.</summary>
        static Obj PopupRival() => Inactive(O("popRival", "UIGenericPopupRival(textTitle=@content/titleBox/textTitle, textDes=@content/textDes, imagePerson=@content/imagePerson, animator=@)",
            "UnityEngine.Animator",
            O("content", O("imagePerson", "UnityEngine.UI.RawImage"), O("titleBox", Text("textTitle")), Text("textDes"),
                Button("buttonClose", "UIGenericPopupRival.OnButtonClose"))));

        /// <summary>The mini-story popup: the question panel (title, question, picture, two answers) and the answer panel
        /// (response text, one box per changed value: icon, up/down arrow, change and its name; the exit button). Its animator's
        /// "out" clip ends with OnAnimationOutEnded, which hides it.</summary>
        static Obj PopupMiniHistoria()
        {
            const int boxes = 4;
            return Inactive(O("popMiniHistorias",
                "UIGenericPopupMiniHistoria(popupTitle=@panelQuestion/popupTitle, pregunta=@panelQuestion/pregunta, textOK=@panelQuestion/buttonOK/textOK, " +
                    "textNO=@panelQuestion/buttonNO/textNO, sprite=@panelQuestion/sprite, sprite2=@panelAnswer/sprite2, respuesta=@panelAnswer/respuesta, animator=@)",
                "UnityEngine.Animator(runtimeAnimatorController=in;out>OnAnimationOutEnded)",
                O("panelQuestion", Text("popupTitle"), Text("pregunta"), Img("sprite"),
                    Button("buttonOK", "UIGenericPopupMiniHistoria.OnButtonOk", Text("textOK")),
                    Button("buttonNO", "UIGenericPopupMiniHistoria.OnButtonCancel", Text("textNO"))),
                Inactive(O("panelAnswer", Img("sprite2"), Text("respuesta"),
                    Button("buttonExit", "UIGenericPopupMiniHistoria.OnButtonExit"))))
                .With("cajas", Many(boxes, i => Inactive(O("caja" + i))))
                .With("iconos", Many(boxes, i => Img("icono" + i)))
                .With("flechasGood", Many(boxes, i => Inactive(O("flechaGood" + i))))
                .With("flechasBad", Many(boxes, i => Inactive(O("flechaBad" + i))))
                .With("cambios", Many(boxes, i => Text("cambio" + i)))
                .With("hovers", Many(boxes, i => Text("hover" + i))));
        }
    }
}
