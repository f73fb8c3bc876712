// The video part of the scene table: the PC's monitor canvas, and the screens of the
// video chain (collection, creativity, recording card game, editor, result, details, comments, promotion).
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Sets an array field of a screen to n children named field0..field(n-1), each with the field's element
        /// component (a GameObject array gets plain objects).</summary>
        static Obj Arrays(Obj o, System.Type type, int n, params string[] fields)
        {
            foreach (string field in fields)
            {
                System.Type e = type.GetField(field).FieldType.GetElementType();
                o.With(field, Many(n, i => e == typeof(UnityEngine.GameObject) ? O(field + i) : O(field + i, e.FullName)));
            }
            return o;
        }

        /// <summary>A game's box in the collection (UICollectionGameInfo: five rating stars, three trend arrows, its record button
        /// and the buttons given).</summary>
        static Obj GameInfo(string name, params Obj[] buttons) => Arrays(Arrays(O(name, new object[] { "UICollectionGameInfo",
            Button("botonCrear", "UICollectionGameInfo.OnOK") }.Concat(buttons).ToArray()), typeof(UICollectionGameInfo), 5, "stars"),
            typeof(UICollectionGameInfo), 3, "trend");

        /// <summary>The games collection (UIGamesCollection): a tab per page (its child 0 marks the current one), the game boxes
        /// cloned into the scroll (each with its sell button), and the options panel where a video type is picked (a box per type,
        /// UICollectionGameOptions' order) and the game chosen; the combo row shows the first videos made of the game.</summary>
        static Obj GamesCollection()
        {
            Obj options = O("optionsPanel", "UICollectionGameOptions", GameInfo("info"),
                Button("botonCrear", "UICollectionGameOptions.ButtonSelectGame"));
            Arrays(options, typeof(UICollectionGameOptions), 6, "numberVideos", "lockets", "selecteds", "veryGoods", "goods", "bads", "imageTypes", "textTypes");
            Arrays(options, typeof(UICollectionGameOptions), 3, "focusBox", "interrogationText", "filledImage", "successBox", "failBox", "videotypeText");
            options.With("boxes", Many(6, i => Button("box" + i, "UICollectionGameOptions.SelectVideoType:" + i)));
            return Screen("UIGameCollection", "UIGamesCollection", O("tabs"), Inactive(O("tab", O("selected"))),
                Inactive(GameInfo("videoEntryPrefab", Button("sellButton", "UICollectionGameInfo.OpenSellMenu"))),
                O("loadingBox"), O("contentBox", O("scrollParent")), O("libraryPanel"), Inactive(options));
        }


        /// <summary>A camera that films the player recording (CameraWebCamRealtimeRT makes its own render camera below it).</summary>
        static Obj Webcam(string name) => O(name, "UnityEngine.Camera", "CameraWebCamRealtimeRT").With("childCam", null);


        /// <summary>A list of the recording setup (DropDownImproved) wired to its handler: its caption, the template whose
        /// item (a Toggle with its label and DropDownItemImproved's counts) is cloned per option, and the figures it shows.</summary>
        static Obj SetupDrop(string name, string handler, params Obj[] figures) => O(name, new object[] { "UnityEngine.UI.Image",
            "DropDownImproved(captionText=@captionText, template=@Template, onValueChanged=UIVideoCreativity." + handler + ")", Text("captionText"),
            Inactive(O("Template", "UnityEngine.RectTransform", O("Item", "UnityEngine.UI.Toggle", "DropDownItemImproved", Text("Item Label")))) }.Concat(figures).ToArray());

        /// <summary>A figure beside a list (the energy, effects or audio points its option gives), "0" until an option is picked.</summary>
        static Obj Figure(string name) => O(name, "UnityEngine.UI.Text(text=0)");

        /// <summary>The recording setup of gaming and cooking videos (UIVideoCreativity): the PC group, resolution, microphone
        /// filter and pattern lists with their figures, which UpdateRenderPoints reads as numbers (the chroma list is the music
        /// screen's); Next (or Auto) opens the name popup, whose Start records; Change closes the setup.</summary>
        static Obj Creativity() => Screen("UICreativity", "UIVideoCreativity",
            SetupDrop("dropPCGroups", "changedPCGroup"), SetupDrop("dropResolution", "ChangedResolution", Figure("textDropResEnergy"), Figure("textDRopResFX")),
            SetupDrop("dropMicFilter", "ChangedFilter", Figure("textDropFilterAudio")), SetupDrop("dropMicRecording", "ChangedOrient", Figure("textDropOrientAudio")),
            Button("buttonNext", "UIVideoCreativity.ButtonNext:false", Text("continuarButton")),
            Button("buttonAuto", "UIVideoCreativity.ButtonNext:true"),
            Button("mejorarButton", "UIVideoCreativity.UpdatePCButton"), Button("buttonChange", "UIVideoCreativity.ButtonChange"),
            Inactive(O("goPopupName", O("inputNameVideo", "UnityEngine.UI.InputField"),
                Button("buttonStart", "UIVideoCreativity.StartVideoButton"))))
            .With("dropCroma", null).With("textDropCromaScript", null).With("textDropCromaActing", null);

        /// <summary>A clip (ClipMaker, dragged in the editor): its in and out transition labels, three each in their own box.</summary>
        static Obj Clip(string name) => O(name, "UnityEngine.RectTransform", "UnityEngine.UI.Image", "ClipMaker(labels_in=" + Each("labelsIn/in", 3) + ", labels_out=" + Each("labelsOut/out", 3) + ")",
            "DragHandler", "UnityEngine.CanvasGroup", O("labelsIn", Many(3, i => Img("in" + i))), O("labelsOut", Many(3, i => Img("out" + i))));

        /// <summary>The recording card game (UIVideoCardsGame): its clip animator (the states it plays and waits for), a row of
        /// situations and a hand of cards cloned from their prefabs (a card's click plays AddCard, whose end picks it), the clip
        /// being made, a counter dot per clip (at most 12, VideoMaker.GetMaxClips) and a score bar per attribute.</summary>
        static Obj CardsGame()
        {
            Obj card = Arrays(O("cardPrefab", "UnityEngine.RectTransform", "UnityEngine.UI.Image", "UICardBox",
                "UnityEngine.Animator(runtimeAnimatorController=AddCard>EndCardDestroy;Selected;Idle)",
                "UnityEngine.UI.Button(onClick=UICardBox.AnimAddCard)"), typeof(UICardBox), 2, "skillImageColor")
                .With("skillIcons", Sprites("skill", 5)).With("skillColor", Sprites("skillColor", 5)).With("album", null);
            Obj clip = Arrays(Clip("clipBox"), typeof(ClipMaker), 2, "skillImageColor")
                .With("skillIcons", Sprites("skill", 5)).With("skillColor", Sprites("skillColor", 5)).With("videoManager", null).With("dragHandlerClip", null);
            Obj game = Screen("UIVideoCardsGame", "UIVideoCardsGame",
                O("anima", "UnityEngine.Animator(runtimeAnimatorController=ClipIdle;ClipIn;ClipIconSuccess;ClipIconError;AnimNum;ShowClipTransition;ProcessComplete;SkillIconSuccess;SkillIconError)"),
                O("situationsContainer", "UnityEngine.RectTransform"), clip, Inactive(card),
                Inactive(O("situationPrefab", "UnityEngine.RectTransform", "UnityEngine.UI.Image", "UISituationBox", O("anim", "UnityEngine.Animator"))),
                Inactive(O("emptySlotPrefab", "UnityEngine.RectTransform")), O("cardContainer", "UnityEngine.RectTransform"),
                O("clipsCounterContainer", Many(12, i => Img("clip" + i))),
                Button("nextButton", "UIVideoCardsGame.ButtonNext"),
                Button("newhandButton", "UIVideoCardsGame.ButtonNewHand"));
            return Arrays(game, typeof(UIVideoCardsGame), 4, "barAnims", "totalScores", "totalScoresFillAmount");
        }

        /// <summary>The video's steps and scores over the HUD (UIPanelTopPasosVideo): its animator, a title and marker per step
        /// (five), the stacked score bars (five) and a pair of bubbles per attribute that a card's skill animates.</summary>
        static Obj VideoSteps()
        {
            Obj panel = O("UIPanelTopPasosVideo", "UnityEngine.Animator", "UIPanelTopPasosVideo(animator=@)", O("panel"), O("Background"));
            Arrays(panel, typeof(UIPanelTopPasosVideo), 5, "stepsDoneGo", "stepsCurrentGo", "step_titles", "name_titles", "scoreBars");
            foreach (string colour in new[] { "Green", "Orange", "Brown", "Purple" })
                panel.With("anim" + colour + "Boxes", Many(2, i => O(colour + i, "UnityEngine.Animator")));
            return Canvas("canvasVideoSteps", panel);
        }

        /// <summary>The video editor (UIVideoEditor, shown on the monitor): the recorded clips (cloned from defaultClip) are dragged
        /// onto the timeline (a Slot over the editor's VideoEditManager); an effect dragged there or clicked goes to the effects slot
        /// beside the clips (not among them: the editor clears its clips when it opens); Publish asks to confirm.</summary>
        static Obj Editor()
        {
            Obj clip = Arrays(Clip("defaultClip"), typeof(ClipMaker), 2, "skillImageColor")
                .With("skillIcons", Sprites("skill", 5)).With("skillColor", Sprites("skillColor", 5)).With("videoManager", null).With("dragHandlerClip", null);
            Obj effect = O("effectsItemsPrefab", "UnityEngine.RectTransform", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UIVideoEditorEffectsItem.ButtonClick)", "UIVideoEditorEffectsItem",
                "DragHandler", "UnityEngine.CanvasGroup").With("skillIcons", Sprites("skill", 5)).With("skillColor", new UnityEngine.Color[5]).With("editor", null);
            return Screen("UICreateVideo", "UnityEngine.RectTransform", "UIVideoEditor(editor=@timeline/editor)", O("effectsContainer", "UnityEngine.RectTransform"),
                Inactive(effect), Inactive(clip), O("clipsContainer", "UnityEngine.RectTransform"),
                O("timeline", "UnityEngine.RectTransform", "UnityEngine.UI.Image", "Slot(videoManager=@editor)",
                    O("editor", "UnityEngine.RectTransform", "VideoEditManager", O("separator")), O("effectsSlot", "UnityEngine.RectTransform")),
                Button("publishButton", "UIVideoEditor.OnPublishButton"),
                Button("buttonClose", "UIVideoEditor.closeButton"), O("video_preview", "UnityEngine.UI.RawImage"));
        }

        /// <summary>The video's result before publishing (UIVideoResult, which stops the clock while it shows): its scores and skill
        /// bars (cooking's three utensil bars among them), then Publish.</summary>
        static Obj Result() => Arrays(Screen("UIResultadoVideo", "UIVideoResult",
                Button("goButtonPublish", "UIVideoResult.publishButton"),
                Button("goButtonCancel", "UIVideoResult.OnButtonClose")).With("StopsTime", true),
            typeof(UIVideoResult), 3, "skillCocinaNameTexts", "skillCocinaLvlTexts", "skillCocinaIcons", "hoverCocinaTexts", "cocinaBarListGO",
            "skillCocinaAnimators", "skillLevelUpCocinaAnimators", "skillBarCocinaImages", "skillBar2CocinaImages");

        /// <summary>A comment (UICommentBox) of the details and comments screens, with its animator and its note button (shown
        /// for a comment that holds a hint).</summary>
        static Obj Comment(string name, params object[] parts) => O(name, new object[] { "UnityEngine.UI.Image", "UICommentBox", "UnityEngine.Animator",
            Text("comment"), Button("anotarButton", "UICommentBox.onClickAnotarButton") }.Concat(parts).ToArray());

        /// <summary>A comment of the video details (UIVideoDetailsComment too): its author's name opens the author's profile.</summary>
        static Obj DetailsComment(string name) => Comment(name, "UIVideoDetailsComment(user=@nameText)",
            O("nameText", "UnityEngine.UI.Text", "UnityEngine.UI.Button(onClick=UIVideoDetailsComment.verPerfil)"));

        /// <summary>A video's details (UIVideoDetailsScreen): its figures and the video type, genre, console or instrument boxes
        /// (four) on the first tab, its comments (five, and the arrows between them) on the second, and the strike's resolve button.</summary>
        static Obj Details() => Arrays(Screen("UIVideoDetails",
                "UIVideoDetailsScreen(ButtonsTabs=@tabs/tabInfo|@tabs/tabComments, commentsGO=" + Each("box2/comment", 5) + ")", O("box1"), O("box2", Many(5, i => DetailsComment("comment" + i)).Concat(new[] {
                    Button("buttonPrevComment", "UIVideoDetailsScreen.OnButtonPrevComment"), Button("buttonNextComment", "UIVideoDetailsScreen.OnButtonNextComment") }).ToArray()),
                O("tabs", Button("tabInfo", "UIVideoDetailsScreen.onClickBox:0"),
                    Button("tabComments", "UIVideoDetailsScreen.onClickBox:1")),
                Button("buttonResolve", "UIVideoDetailsScreen.OnButtonResolveStrike"),
                Button("buttonClose", "UIVideoDetailsScreen.OnButtonClose")),
            typeof(UIVideoDetailsScreen), 4, "ParamChannelGOs", "TitlesParamChannel", "NamesParamChannel", "IconsParamChannel");

        /// <summary>A video's comments (UIVideoComments, shown as a popup): a row per comment (five), then its close button.</summary>
        static Obj Comments() => Screen("UIComentarios", "UIVideoComments(commentRows=" + Each("rows/comment", 5) + ")", O("rows", Many(5, i => Comment("comment" + i))),
            Button("buttonobject", "UIVideoComments.OnButtonClose"));

        /// <summary>Promoting a published video (UIPromocionar): three promotions, each unlocked by its progress element.</summary>
        static Obj Promote() => Screen("UIPromocionar", "UIPromocionar",
            Button("buttonPromo1", "UIPromocionar.onButtonPromo:0"),
            Button("buttonPromo2", "UIPromocionar.onButtonPromo:1"),
            Button("buttonPromo3", "UIPromocionar.onButtonPromo:2"),
            Button("buttonClose", "UIPromocionar.OnButtonClose"));

        static partial void AddVideo()
        {
            HouseObjects.Add(VideoSteps());
            // The notebook and pen of the thinking pose, the interviewer's microphone, the dish a cooking video shows, a game's box
            // (a parcel's game as it is opened, held in the hand of an unboxing video).
            FactoryItemNames.AddRange(new[] { "llibreta", "boli", "micro", "cocina_plato", "gamemodel" });
            // The character's states of the video chain: thinking up the video, sitting at the PC and playing on it, recording a vlog,
            // playing on the console (alone, and two at the PC or the console), opening the parcel of an unboxing video (its clip opens
            // the box; it goes on to idle, as its finish would: the stand-in's triggers lead from any state, so finish_box_open, set
            // with box_open, would skip it).
            CharacterStates += ";think_idle<stand_think;sit_idle<sit;playing_pc<play_pc;record_vlog<vlog;playing_console<playin" +
                ";playing_pc_duo<play_pc_duo;playing_console_duo<play_console_duo" +
                ";anim_box_intro<box_open;anim_box_intro>OnAnimationEventOpenBox;anim_box_intro=>idle";
            Prefabs["New_GUI/UIClosetGames/UIGameCollection"] = GamesCollection();
            Prefabs["New_GUI/UICreativity/UICreativity"] = Creativity();
            Prefabs["New_GUI/UIVideoCardsGame/UIVideoCardsGame"] = CardsGame();
            Prefabs["New_GUI/UIcreateVideo/UICreateVideo"] = Editor();
            Prefabs["New_GUI/UIResultadoVideo/UIResultadoVideo"] = Result();
            Prefabs["New_GUI/UIVideoDetails/UIVideoDetails"] = Details();
            Prefabs["New_GUI/UIComentarios/UIComentarios"] = Comments();
            Prefabs["New_GUI/UIPromocionar/UIPromocionar"] = Promote();
            // The monitor shows the editor (and the shop) on its own canvas, uiScaler.
            Prefabs["PC_PARTS/MONITOR/MONITOR_0"].Children.Add(Canvas("uiScaler"));
        }
    }
}
