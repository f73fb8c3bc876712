// The scene table: for each scene name the code loads, the root objects the code needs and the components on
// each, given by type name (resolved from Assembly-CSharp, then UnityEngine; a missing type is reported once
// and skipped).
using System.Collections.Generic;
using System.Linq;

namespace Host
{
    /// <summary>One object of a scene: its name, component type names and children.</summary>
    public class Obj
    {
        public string Name;
        public bool Active = true;
        public string Tag;
        public List<string> Components = new List<string>();
        public List<Obj> Children = new List<Obj>();
        /// <summary>Serialized field values set in the scene (field name -> value), on the components that have that field (a
        /// Func&lt;object&gt; makes the value each time the object is built).</summary>
        public Dictionary<string, object> Values = new Dictionary<string, object>();
        public Obj With(string field, object value) { Values[field] = value; return this; }
    }

    public static partial class Scenes
    {
        /// <summary>An object: parts are component type names (string) or children (Obj).</summary>
        public static Obj O(string name, params object[] parts)
        {
            var o = new Obj { Name = name };
            foreach (object p in parts)
                if (p is Obj child) o.Children.Add(child); else o.Components.Add((string)p);
            return o;
        }
        public static Obj Inactive(Obj o) { o.Active = false; return o; }
        public static Obj Tagged(Obj o, string tag) { o.Tag = tag; return o; }

        // A menu screen's Animator: its "in" and "out" clips end with the events UIMainScreen expects.
        const string MenuAnimator = "UnityEngine.Animator(runtimeAnimatorController=in>OnAnimationFinish_In;out>OnAnimationFinish_DisableImmediately)";
        // An avatar skeleton as PlayerCustomizer reads it: BipedBones with the face Animator on the eye bone.
        public static Obj Skeleton(string name) => O(name, "BipedBones", O("eyeBone", "UnityEngine.Animator"));

        // Character creation: a personality box (its toggle tells UICCPersonality which box changed) and a channel card.
        static Obj PerkBox(int i) => O("PerkBox" + i, "UICCPersonalityBox", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UICCPersonalityBox.OnClick)",
            O("toggle", "UnityEngine.UI.Toggle(onValueChanged=UICCPersonality.OnToggleChanged:" + i + ")"));
        static Obj ChannelCard(string channel) => O(channel, "UICCCanalesBox(channel=" + channel + ", button=@)", "UnityEngine.UI.Image",
            "UnityEngine.UI.Button(onClick=UICCCanalesBox.OnClick)", "UnityEngine.Animator", O("hoverText", "UnityEngine.UI.Text", "UnityEngine.Animator"));
        // A step's Next and Previous buttons (UICCMain moves through the steps).
        static Obj StepButtons(string name, params object[] parts) => O(name, parts.Concat(new object[] {
            O("buttonNext", "UnityEngine.UI.Button(onClick=UICCMain.OnButtonNext)"), O("buttonPrevious", "UnityEngine.UI.Button(onClick=UICCMain.OnButtonPrevious)") }).ToArray());
        // The avatar editor: one button a section, in the order of UICCEditor.buttons (OnActiveButton's indexes), each with its
        // selected box; the sex panel's two boxes (no cloth hover: they hold no cloth) and the grid of the other sections, each
        // with its colours; the button that opens the next section.
        static readonly string[] EditorSections = { "Sex", "Hair", "Eyes", "Mouth", "Beard", "Hat", "Torso", "Legs", "Shoes", "Glasses", "Accessories" };
        static Obj EditorBox(string name) => O(name, "UICCEditorBox(button=@)", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UICCEditorBox.OnButtonClicked)",
            "UnityEngine.Animator", Inactive(O("selected")));
        static Obj AvatarEditor() => StepButtons("uiEditor", EditorSections.Select(s => (object)Button("button" + s, "UICCEditor.OnButton" + s, Inactive(O("selected"))))
            .Concat(new object[] {
                "UICCEditor(buttons=" + string.Join("|", EditorSections.Select(s => "@button" + s))
                    + ", selectedButtonBoxes=" + string.Join("|", EditorSections.Select(s => "@button" + s + "/selected")) + ")",
                Inactive(O("goPanelSex", EditorBox("boxMale").With("hover", null), EditorBox("boxFemale").With("hover", null),
                    O("goSexColors", O("trSexContentColor", "UnityEngine.RectTransform")))),
                Inactive(O("goPanelOther", Text("panelTitle"), O("trContent", "UnityEngine.RectTransform"), O("goColors", O("trContentColor", "UnityEngine.RectTransform")))),
                Inactive(EditorBox("originalEditorBox")),
                Inactive(O("originalColorBox", "UICCColorBox(button=@)", "UnityEngine.UI.Button(onClick=UICCColorBox.OnButtonClick)")),
                Button("buttonNextSection", "UICCEditor.OnActiveNextButton") }).ToArray());

        // Plain UI pieces that every part's entries use: a text, an image, a button wired to its handler, the objects an array
        // field points at, blank sprites.
        static Obj Text(string name) => O(name, "UnityEngine.UI.Text");
        static Obj Img(string name) => O(name, "UnityEngine.UI.Image");
        static Obj Button(string name, string handler, params object[] parts) =>
            O(name, new object[] { "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=" + handler + ")" }.Concat(parts).ToArray());
        /// <summary>The objects path0..path(n-1) below, as an array field's value ("@path0|@path1|...").</summary>
        static string Each(string path, int n) => string.Join("|", Enumerable.Range(0, n).Select(i => "@" + path + i));
        /// <summary>n blank sprites (sprite arrays the code indexes).</summary>
        static UnityEngine.Sprite[] Sprites(string name, int n) =>
            Enumerable.Range(0, n).Select(i => (UnityEngine.Sprite)UnityEngine.Resources.Placeholder(name + i, typeof(UnityEngine.Sprite))).ToArray();

        /// <summary>The pause menu (UIController.ShowPause loads it from New_GUI/UIOptions/UIOptions): continue, save, options and exit
        /// (its confirmation: save and exit, or exit without saving).</summary>
        static Obj PauseMenu() => Screen("UIOptions", "UnityEngine.Animator", "UIOptionsScreen",
            O("mainPanel", Button("buttonContinue", "UIOptionsScreen.OnButtonContinue"), Button("buttonSave", "UIOptionsScreen.OnButtonSave"),
                Button("buttonOptions", "UIOptionsScreen.OnButtonOptions"), Button("buttonExit", "UIOptionsScreen.OnButtonExit")),
            Inactive(O("exitConfirmPanel", Text("exitConfirmText"), Button("buttonAccept", "UIOptionsScreen.OnAcceptExitButton", Text("exitConfirmAcceptText")),
                Button("buttonCancel", "UIOptionsScreen.OnCancelExitButton", Text("exitConfirmCancelText")))),
            O("gameOptions", "UIMainGameOptions", GeneralOptions(), PCOptions()));

        // Options (UIMainGameOptions finds both panels among its children). A dropdown shows its own caption and lists its
        // options from its own template (an item Toggle with its label), which the player clicks.
        static Obj Dropdown(string name) => O(name, "UnityEngine.UI.Dropdown(captionText=@captionText, template=@Template)", Text("captionText"),
            Inactive(O("Template", "UnityEngine.RectTransform", O("Item", "UnityEngine.UI.Toggle", Text("Item Label")))));
        static Obj Slider(string name, string handler, float max = 1f) =>
            O(name, "UnityEngine.UI.Slider(onValueChanged=UIMainOptionsPanel_General." + handler + ")").With("m_Max", max);

        /// <summary>Volumes (0-1) and cursor speed, each slider wired to its handler; the language list (its handler added by Init).</summary>
        static Obj GeneralOptions() => O("General", "UIMainOptionsPanel_General",
            Slider("sliderGeneral", "OnSliderGeneralChanged"), Slider("sliderMusic", "OnSliderMusicChanged"),
            Slider("sliderEffects", "OnSliderEffectChanged"), Slider("sliderCursor", "OnSliderSpeedCursorChanged", 100f), Dropdown("dropLanguage"))
            .With("sliderGeneral_mobile", null).With("sliderMusic_mobile", null).With("sliderEffects_mobile", null);

        /// <summary>Resolution list, quality (levels 0-2 of GameSettings), fullscreen and the keyboard/gamepad input toggles, one of the two on
        /// (their group; handlers added by Init).</summary>
        static Obj PCOptions() => O("PC", "UIMainOptionsPanel_PC", Dropdown("dropResolution"),
            O("sliderGraphics", "UnityEngine.UI.Slider").With("m_Max", 2f).With("m_Whole", true), O("toggleFullscreen", "UnityEngine.UI.Toggle"),
            O("toggleInputGroup", "UnityEngine.UI.ToggleGroup"), O("toggleInputKeyboard", "UnityEngine.UI.Toggle(m_Group=@../toggleInputGroup)"),
            O("toggleInputGamepad", "UnityEngine.UI.Toggle(m_Group=@../toggleInputGroup)"));

        /// <summary>The channel store panel (UIShopIAPsScreen, on the main screen: a purchase refreshes UIMainController's
        /// screen): a box per paid channel with its buy button, price and text; OnEnable hides the owned.</summary>
        static Obj ShopBox(string name, string handler) => O(name, O("buttonBuy", "UnityEngine.UI.Button(onClick=UIShopIAPsScreen." + handler + ")"),
            O(name.Replace("Box", "PriceText"), "UnityEngine.UI.Text"), O(name.Replace("Box", "InfoText"), "UnityEngine.UI.Text"));

        /// <summary>The debug overlay of the houses (Game.CheckDebug shows its button for the debug save; the button shows Game's debug panel).</summary>
        static Obj DebugPanel() => O("DebugInfoManager", "DebugInfoManager",
            Inactive(O("debugButton", "UnityEngine.UI.Button(onClick=DebugInfoManager.OnDebugButton)")));

        /// <summary>
        /// The parts of the table, one file a part: each adds its house objects to HouseObjects (after the house's own,
        /// ScenesHouse.cs), its prefabs to Prefabs, its scenes to Table and its character states to CharacterStates; then the
        /// character's controller and the six houses are built.
        /// </summary>
        static Scenes()
        {
            ChannelRooms();
            HouseObjects.Add(DebugPanel());
            AddVideo(); AddChannel(); AddCollections(); AddCooking(); AddDaily(); AddHome(); AddSocial(); AddEvents(); AddProgress();
            Assets["Animator/Bip Controller"] = SceneBuilder.Controller(CharacterStates);
            // The intro's clip: 3 s of blank frames (a blank clip is one frame long), so that a key shows its skip button in time.
            Assets["Movies/Intro"] = new UnityEngine.Video.VideoClip { name = "Intro", frameCount = 90 };
            for (int house = 0; house < 6; house++) Table["habitacio_marc_house" + house] = House();
        }
        static partial void AddVideo();
        static partial void AddChannel();
        static partial void AddCollections();
        static partial void AddCooking();
        static partial void AddDaily();
        static partial void AddHome();
        static partial void AddSocial();
        static partial void AddEvents();
        static partial void AddProgress();

        /// <summary>House objects that the parts add.</summary>
        static readonly List<Obj> HouseObjects = new List<Obj>();

        /// <summary>Scene names in build order (Scene.buildIndex).</summary>
        public static readonly List<string> BuildOrder = new List<string>
        {
            "SceneQualityChanger", "splashscreen", "Descarga", "main", "Intro Cinematic 2", "characterCreation",
            "habitacio_marc_house0", "habitacio_marc_house1", "habitacio_marc_house2", "habitacio_marc_house3",
            "habitacio_marc_house4", "habitacio_marc_house5", "checkpoint_loader",
        };

        /// <summary>Scene name -> root objects.</summary>
        public static readonly Dictionary<string, Obj[]> Table = new Dictionary<string, Obj[]>
        {
            ["splashscreen"] = new[]
            {
                O("Splashscreen", "Splashscreen"),
                O("UISplashScreen", "UISplashScreen"),
                O("InputEventManager", "InputEventManager",
                    O("EventSystem", "UnityEngine.EventSystems.EventSystem", "UnityEngine.EventSystems.StandaloneInputModule"),
                    Inactive(O("PopupAlert", "UIPopupAlert"))),
                // Persistent from the first scene: UIMain.Init and Loader.LoadScene use GamepadGUIController.instance,
                // Game.Awake uses AudioListenerFollower.instance.
                O("GamepadGUIController", "GamepadGUIController"),
                O("AudioListenerFollower", "AudioListenerFollower", "UnityEngine.AudioListener"),
                // The store listener, so the store is initialised before the menu and the channel cards ask it (Purchaser.cs:286).
                O("IAPPurchaser", "Purchaser"),
            },
            ["Descarga"] = new[] { O("LoaderDescarga", "LoaderDescarga") },
            // Main menu: UIMainController's screens are found by field name (uiMain, uiLoad, uiOptionsGame); each
            // UIMainScreen plays "in"/"out" on its Animator; UIMainLoad needs its slot prefab with "DisabledMobile". The options
            // screen starts hidden: its lists start (show their value) when it is first shown, after its Init.
            ["main"] = new[]
            {
                Common(),   // its CommonClon.Check hides the persistent root's children (HUD, Game: the clock) in the menu
                O("UIMainController", "UIMainController",
                    O("uiMain", "UIMain", MenuAnimator,
                        O("buttonContinue", "UnityEngine.UI.Button(onClick=UIMain.OnButtonContinueClicked)"), O("buttonNew", "UnityEngine.UI.Button(onClick=UIMain.OnButtonNewClicked)"),
                        O("buttonLoad", "UnityEngine.UI.Button(onClick=UIMain.OnButtonLoadClicked)"),
                        O("buttonOptions", "UnityEngine.UI.Button(onClick=UIMain.OnButtonOptionsClicked)"), O("buttonQuit", "UnityEngine.UI.Button(onClick=UIMain.OnButtonQuitClicked)"),
                        // The studio's pages (each opens its address).
                        O("buttonFacebook", "UnityEngine.UI.Button(onClick=UIMain.OnButtonFacebook)"), O("buttonTwitter", "UnityEngine.UI.Button(onClick=UIMain.OnButtonTwitter)"),
                        O("buttonInstagram", "UnityEngine.UI.Button(onClick=UIMain.OnButtonInstagram)"), O("buttonYoutube", "UnityEngine.UI.Button(onClick=UIMain.OnButtonYoutube)"),
                        // Google Play: the sign-in button (its label shows the state) and the achievements button.
                        O("buttonGoogle", "UnityEngine.UI.Button(onClick=UIMainController.OnSignIn)", Text("infoButtonGoogle")),
                        O("buttonAchievements", "UnityEngine.UI.Button(onClick=UIMainController.OnAchievements)"),
                        O("uiShopIAPs", "UIShopIAPsScreen", O("parentBox", ShopBox("musicBox", "OnButtonMusicChannel"), ShopBox("cookingBox", "OnButtonCookingChannel")))),
                    O("uiLoad", "UIMainLoad", MenuAnimator,
                        Inactive(O("slotPrefab", "UIMainPanelSlot", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UIMainPanelSlot.OnButtonLoadClicked)",
                            Img("DisabledMobile"), Button("buttonLoad", "UIMainPanelSlot.OnButtonLoadClicked"), Button("buttonDelete", "UIMainPanelSlot.OnDelete"))),
                        O("scrollRect", "UnityEngine.RectTransform", "UnityEngine.UI.ScrollRect", "ScrollOptimizer",
                            O("content", "UnityEngine.RectTransform", "UnityEngine.UI.VerticalLayoutGroup"))),
                    Inactive(O("uiOptionsGame", "UIMainGameOptions", MenuAnimator, GeneralOptions(), PCOptions())),
                    // The menu's confirm dialog (a slot's delete, quit): its title and its two buttons with their labels (named apart from
                    // its fields, which the persistent root's dialogs built with this scene would otherwise take by name).
                    Inactive(O("uiMenuConfirmation", "UIMenuConfirmation(title=@confirmTitle, acceptButton=@confirmAccept, acceptBut=@confirmAccept/confirmAcceptText, "
                        + "cancelButton=@confirmCancel, cancelBut=@confirmCancel/confirmCancelText)", Text("confirmTitle"),
                        Button("confirmAccept", "UIMenuConfirmation.OnButtonAccept", Text("confirmAcceptText")),
                        Button("confirmCancel", "UIMenuConfirmation.OnButtonCancel", Text("confirmCancelText"))))),
            },
            // Intro: IntroCinematicController plays the clip (Assets); the skip button starts hidden (any key shows it).
            ["Intro Cinematic 2"] = new[]
            {
                O("Main Camera", "UnityEngine.Camera"),
                O("IntroCinematic", "IntroCinematicController",
                    O("canvas", "UnityEngine.Canvas", Inactive(O("skipButton", "UnityEngine.UI.Button(onClick=IntroCinematicController.SkippedClicked)")))),
            },
            // Character creation: the wizard UICCMain and its four step panels, the avatar ("Player", rotated by
            // CharacterCreation; AudioListenerFollower finds it by name), one personality box per perk and one card
            // per channel. UICCMain's inputName and inputChannel are the name step's two fields, and the channel step's
            // inputChannelName is that same channel field (the copies between the steps change nothing; StartGame reads
            // what the player typed at the name step).
            ["characterCreation"] = new[]
            {
                Tagged(O("Main Camera", "UnityEngine.Camera"), "MainCamera"),
                O("Player", "CharacterCreation", O("customizer", "PlayerCustomizer", O("smc", "SkinnedMeshCombiner", Skeleton("root"), Inactive(Skeleton("originalRoot"))))),
                O("Canvas", "UnityEngine.Canvas",
                    O("UICCMain", "UICCMain(inputName=@uiName/inputText, inputChannel=@uiName/inputChannelName)",
                        AvatarEditor(),
                        Inactive(StepButtons("uiPersonality", "UICCPersonality(boxes=*)", PerkBox(0), PerkBox(1), PerkBox(2), PerkBox(3), PerkBox(4), PerkBox(5))),
                        // The free card is the one selected by default (UICCCanales.SetFirstSelected clicks it).
                        Inactive(StepButtons("uiChannels", "UICCCanales(boxes=*)",
                            ChannelCard("Gaming").With("selectedByDefault", true), ChannelCard("Music"), ChannelCard("Cocina"))),
                        Inactive(StepButtons("uiName", "UICCName",
                            O("inputText", "UnityEngine.UI.InputField"), O("inputChannelName", "UnityEngine.UI.InputField"),
                            Button("buttonRandomName", "UICCMain.generateRandomName"), Button("buttonRandomChannel", "UICCMain.generateRandomChannel")))),
                    // The confirm dialog (uiEditor.alertPanel) is shown over every step, so it is not under the editor panel.
                    Inactive(O("alertPanel", "UIBackToMenu",
                        O("acceptButton", "UnityEngine.UI.Button(onClick=UIBackToMenu.OnButtonAccept)"),
                        O("cancelButton", "UnityEngine.UI.Button(onClick=UIBackToMenu.OnButtonCancel)")))),
            },
            ["checkpoint_loader"] = new[] { O("CheckpointLoader", "CheckpointLoader") },
        };

        /// <summary>Resources path -> prefab root (same form as a scene object), for prefabs whose components the code expects.</summary>
        public static readonly Dictionary<string, Obj> Prefabs = new Dictionary<string, Obj>
        {
            ["Prefabs/UILoading"] = O("UILoading", "UILoading"),
            ["New_GUI/UIOptions/UIOptions"] = PauseMenu(),
            ["Prefabs/VideoCaratulaGenerator"] = VideoCoverGenerator(),
            ["Prefabs/SoundManager"] = O("SoundManager", "SoundManager", "UnityEngine.AudioSource"),
            ["Prefabs/IAPs/IAPPurchaser"] = O("IAPPurchaser", "Purchaser"),
        };

        /// <summary>Resources path -> another asset that Resources.Load gives (SceneBuilder.BuildPrefab): the character's animator
        /// controller, the songs' clips.</summary>
        public static readonly Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
    }
}
