// The persistent interface root (CommonClon: Game, UIController with the HUD, tutorial and screen canvases, UISpawner),
// a copy of which stands in the main menu and in each house, and the HUD's parts.
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        static Obj Canvas(string name, params object[] parts)
        {
            Obj o = O(name, parts);
            o.Components.InsertRange(0, new[] { "UnityEngine.Canvas", "UnityEngine.UI.CanvasScaler" });
            return o;
        }

        /// <summary>A screen prefab (a UIGenericScreen that UIController loads from "New_GUI/..."): closing it reopens its
        /// parentScreen, Empty here; a screen with a parent sets it after, e.g. <c>.With("parentScreen", UIController.EPopup.Channel)</c>.</summary>
        public static Obj Screen(string name, params object[] parts) => O(name, parts).With("parentScreen", UIController.EPopup.Empty);

        /// <summary>The tutorial overlay: three tooltip slots (UITutorial.ShowTooltip clamps to 0..2), each with its texts,
        /// objective box and objective template (a Text with an animator and a "TextComplete" Text); the popup holds its
        /// title, text and accept button, so they hide with it; the skip box (shown to a player who has finished the tutorial
        /// once) holds its skip button.</summary>
        static Obj Tutorial() => O("UITutorial", "UITutorial",
                Inactive(O("popup", O("popuptitleBox", Text("popuptitle")), Text("popupText"),
                    Button("buttonAccept", "UITutorial.ButtonPopupOK"))),
                O("boxSkiptutorial", Button("buttonSkip", "UITutorial.SkipTutorial")))
            .With("tooltips", Many(3, i => O("tooltip" + i)))
            .With("tooltipstitleBox", Many(3, i => O("tooltipTitleBox" + i)))
            .With("tooltipstitle", Many(3, i => Text("tooltipTitle" + i)))
            .With("tooltipstext", Many(3, i => Text("tooltipText" + i)))
            .With("boxObjects", Many(3, i => O("boxObjects" + i)))
            .With("boxObjectsContainer", Many(3, i => O("boxObjectsContainer" + i)))
            .With("objectPrefab", Many(3, i => O("objectPrefab" + i, "UnityEngine.UI.Text", "UnityEngine.Animator", Text("TextComplete"))))
            .With("hintBoxes", Many(3, i => O("hintBox" + i)))
            .With("hintTexts", Many(3, i => Text("hintText" + i)))
            .With("smallAvatars", Many(2, i => Img("smallAvatar" + i)));

        /// <summary>The HUD mission list: its animator and the fixed pool of boxes, split by type (UIHUDMissions.Init).</summary>
        static Obj Missions()
        {
            var boxes = new System.Collections.Generic.List<Obj>();
            void Add(UIHUDMissions.BoxType type, int n)
            {
                for (int i = 0; i < n; i++)
                {
                    Obj box = O(type + "Box" + i, "UnityEngine.Animator", "UIHUDMissionsBox(type=" + type + ")");
                    boxes.Add(box);
                }
            }
            Add(UIHUDMissions.BoxType.Mission, 1);
            Add(UIHUDMissions.BoxType.LifeObjective, 4);
            Add(UIHUDMissions.BoxType.Story, 3);
            Add(UIHUDMissions.BoxType.Network, 3);
            Add(UIHUDMissions.BoxType.Narrativa, 3);
            Obj o = O("uiBoxMissions", "UnityEngine.Animator", "UIHUDMissions");
            o.Children.AddRange(boxes);
            return o;
        }

        /// <summary>UIBubble's emoticons (blank), one for each index the code shows (UIBubble.SPRITE_*, 0..22).</summary>
        static UnityEngine.Sprite[] BubbleSprites() =>
            Enumerable.Range(0, UIBubble.SPRITE_HEART_BREAK + 1).Select(i => (UnityEngine.Sprite)UnityEngine.Resources.Placeholder("emoticon" + i, typeof(UnityEngine.Sprite))).ToArray();

        /// <summary>A HUD flash that the code triggers ("Good"/"Bad") when a value changes.</summary>
        static Obj Effect(string name) => O(name, "UnityEngine.Animator");

        /// <summary>The floating number of a money, views or subscriber change (the UIHUDEffectText prefab, cloned under the value's text).</summary>
        static Obj EffectText() => O("UIHUDEffectText", "UnityEngine.UI.Text", "UIHUDEffectText(numberLabel=@)");

        /// <summary>A box of the HUD's action queue (UIGameActions shows one a queued order, at most four): its animator ("in"
        /// shows it, "out" hides it and its clip's end disables it), bar, icon and colours (under names of their own, which the
        /// mission boxes' icon and the relation box's bar do not take), and the one action button that the code rebinds to
        /// cancel, pause or resume under its three icons.</summary>
        static Obj ActionBox(int i) => Inactive(O("boxAction" + i, "UnityEngine.RectTransform", "UIGameBoxAction(animBox=@, bar=@actionBar, icon=@actionIcon, currentColorsImages=@actionBg|@actionIcon)",
            "UnityEngine.Animator(runtimeAnimatorController=hidden;visible<in;BoxActionOut<out;BoxActionOut>EventOutEnd)", "BoxActionAnimEvents",
            Img("actionBg"), Img("actionBar"), Img("actionIcon"), O("currentEffectGo"),
            O("actionButton", "UnityEngine.UI.Image", "UnityEngine.UI.Button", O("buttonClose"), O("buttonPlay"), O("buttonPause"))));

        /// <summary>The HUD (UIController.uiGame): user info (its centre-on-player and phone buttons), recording bar (the touch
        /// build's buttons, the desktop ones unassigned: pause opens the pause menu, speed toggles the clock's pace under its
        /// icons), value flashes, the action queue, the video box (cards cloned from originalBoxVideo), missions, and one
        /// options button (and bar button) per UIGame.HUDOptions, each calling its UIUserInfo handler.</summary>
        static Obj HUD()
        {
            string[] handlers = { "OnButtonStatsClicked", "OnButtonTalentsClicked", "OnButtonCardsClicked", "OnMyChannelButtonClicked",
                "OnButtonWeeklyExpensesClicked", "OpenMissions", "OpenNetworks" };   // Profile, Talents, Cards, Channel, Money, Missions, Bussiness
            string[] options = System.Enum.GetNames(typeof(UIGame.HUDOptions));
            Obj[] Buttons(string prefix) => options.Select((n, i) =>
                O(prefix + n, "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UIUserInfo." + handlers[i] + ")")).ToArray();
            return O("UIGame", "UIGame",
                    O("userInfo", "UIUserInfo", Effect("animMoneyEffect"), Effect("animEffectEXP"),
                        Button("buttonCenterCharacter", "UIUserInfo.OnButtonCenterCharacter"), Button("buttonMovil", "UIUserInfo.OpenMovilMainButton")).With("UIHUDEffectText", EffectText()).With("collaboratorButtons", CollaboratorButtons()),
                    O("uiRec", "UIRec", Effect("subsEffect"), Effect("viewsEffect"), Button("buttonPause_mobile", "UIRec.ShowPause"),
                        Button("buttonFastNormal_mobile", "UIRec.ToggleSpeed", Img("icon_speed_paused_mobile"), Img("icon_speed_normal_mobile"), Img("icon_speed_fast_mobile")))
                        .With("UIHUDEffectText", EffectText()).With("buttonPause", null).With("buttonFastNormal", null)
                        .With("icon_speed_paused", null).With("icon_speed_normal", null).With("icon_speed_fast", null),
                    Effect("animEffectContent"), Effect("animEffectPublications"), Effect("animEffectEvents"),
                    O("goBoxActions", "UIGameActions").With("boxAction", Many(4, ActionBox)).With("boxDraggedNextFrame", null),   // set while a box is dragged
                    O("goBoxVideos", O("uiBoxVideos", "UIGameBoxVideosControl", O("trContent"), Inactive(O("originalBoxVideo", "UIGameBoxVideo", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UIGameBoxVideo.OnClickButton)")))),
                    PhoneWidget(),   // ScenesSocial.cs
                    TopEventCounter(),   // ScenesEvents.cs
                    Missions())
                .With("buttonBoxOptions", Buttons("button")).With("buttonBoxOptionsBar", Buttons("bar"));
        }

        /// <summary>The popups of UIController, hidden until shown.</summary>
        static Obj[] Popups() => new[]
        {
            PopupBi(), Inactive(O("popupMark", "UIGenericPopupMarkExam", Text("labelMarktext"), Text("labelMarkNum"),
                O("animatorEnvelope", "UnityEngine.Animator"), Button("buttonClose", "UIGenericPopupMarkExam.ButtonClose"))),
            LevelupPopup(),   // ScenesProgress.cs
            PopupRival(), PopupMiniHistoria(),   // ScenesEvents.cs
            // The alert: its message and its accept and cancel buttons with their labels (under names of their own, which the
            // main menu's confirmation does not take).
            Inactive(O("globalAlertPopup", "UIMenuConfirmation(title=@alertText, acceptButton=@alertAccept, acceptBut=@alertAccept/alertAcceptText, "
                + "cancelButton=@alertCancel, cancelBut=@alertCancel/alertCancelText)", Text("alertText"),
                Button("alertAccept", "UIMenuConfirmation.OnButtonAccept", Text("alertAcceptText")),
                Button("alertCancel", "UIMenuConfirmation.OnButtonCancel", Text("alertCancelText")))),
            // A struck video's choices: delete it, pay the fine or let the network answer (its alpha shows whether it can).
            Inactive(O("popup_resolve", "UIStrikeResolvePopup", O("button_delete_video", "UnityEngine.UI.Button(onClick=UIStrikeResolvePopup.ButtonDelete)"),
                O("button_pay", "UnityEngine.UI.Button(onClick=UIStrikeResolvePopup.ButtonPay)"),
                O("button_network", "UnityEngine.CanvasGroup", "UnityEngine.UI.Button(onClick=UIStrikeResolvePopup.ButtonNetwork)"),
                O("buttonClose", "UnityEngine.UI.Button(onClick=UIStrikeResolvePopup.Close)"))),
            AssignEncargoPopup(),   // the channel part's (ScenesChannel.cs)
        };

        /// <summary>The radial menu spawner with the reward icons that fly to the HUD (UIExpParticlesFX pools copies of its
        /// originalPrefab) and the relationship box.</summary>
        static Obj SpawnerWithEffects()
        {
            Obj spawner = Spawner();
            spawner.Children.Add(O("uiExpParticles", "UnityEngine.RectTransform", "UIExpParticlesFX",
                O("originalPrefab", "UnityEngine.RectTransform", "UnityEngine.UI.Image", "UnityEngine.Animator", "ParticleFX")));
            spawner.Children.Add(O("uiBoxRelacioStatus", "UnityEngine.RectTransform", "UIBoxRelacioStatus", O("content")));
            spawner.Children.Add(O("uiBoxComments", "UnityEngine.RectTransform", "UIBoxComments"));   // over a character who tweets or answers comments
            spawner.Children.FirstOrDefault(c => c.Name == "originalCircularPanel")?.With("queEs", null);   // a prefab has no scene object to point at
            return spawner;
        }

        /// <summary>
        /// The persistent interface root (CommonClon with Game, the HUD and UISpawner). It is a prefab, so it refers to nothing
        /// of the scene it stands in: what Game finds while loading (door, cameras, ...) is None, the selfie camera is its own
        /// (hidden until a selfie). Game carries the event manager, which the HUD's Awake subscribes to when the root wakes.
        /// </summary>
        static Obj Common() => O("Common", "CommonClon",
            O("Game", "Game", "EventMessagingManager").With("player", new PlayerStateManager[1]).With("prefabPlayer", Player())
                .With("momReference", null).With("companionReference", null).With("loverReference", null)
                .With("door", null).With("youtubeGen", null).With("cameras", null).With("itemsAssigner", null).With("box", null).With("actionPositions", null).With("place", null),
            O("UIController", "UIController",
                Canvas("canvasHUD", HUD()),
                Canvas("canvasExtra", O("UIBoxCursorPad", "UnityEngine.RectTransform", "UIBoxCursorPad", "UnityEngine.Animator")),
                Canvas("canvasNotification", O("uiNotificationsManager", "UINotificationsManager", O("notification", "UINotification",
                    "UnityEngine.Animator(runtimeAnimatorController=Out<Out;Out>AnimGoDisabled;Out=>In)",   // Out's clip disables it and shows the next; then back to its first state
                    O("imageBox", Img("image")), Text("textTitle"), Text("textDes")).With("relations", RelationIcons()))),
                Canvas("canvasScreens"), Canvas("screenscontainer"),   // the screens are loaded under screenscontainer, a canvas of its own
                Canvas("canvasPopups", Popups()),
                Canvas("canvasTutorial", Tutorial()),
                Inactive(O("selfieCamera", "UnityEngine.Camera", "SelfieCamera", SelfieScreen()))).With("activePopup", null).With("lastPopup", null),
            SpawnerWithEffects(),
            Props());   // ScenesHouse.cs
    }
}
