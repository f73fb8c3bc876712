// The events part of the scene table: the popups of visitors, mini-stories and the rival (UIController's popBi, popRival,
// popMiniHistorias, placed by ScenesHUD.cs's Popups()), the event screens and the event scenes.
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        static partial void AddEvents()
        {
            // The disco (Discoteca): friends dance beside the player, guests stand at the other spawns and one of them may sell
            // what the player lacks (goStore shows then); the dance floor and idle spots are where the party's dancers go.
            Table["discoteca"] = Venue(O("Discoteca", "Discoteca"),
                Positions(new[] { Spot(-1f, 2f), Spot(1f, 2f) }, new[] { Spot(-3f, 0f), Spot(3f, 0f) }),
                Spawn("SpawnGuest0", -2f, 1f, "aiPlayer=Party"), Spawn("SpawnGuest1", 2f, 1f, "aiPlayer=Party"),
                Spawn("SpawnGuest2", 0f, 3f, "aiPlayer=Party"), Spawn("SpawnSeller", 3f, 3f, "aiPlayer=None, sellsStuff=true"));

            Prefabs["New_GUI/UICompleteEvent/UICompleteEvent"] = CompleteEventScreen();
        }

        /// <summary>The event's completion screen (UICompleteEventScreen, shown by Place.cEnd before the player goes home; the next
        /// scene's loading hides it): the event's name, the comments (copies of the comment template, one at a time, with arrows)
        /// and three boxes for the new friends (arrows when there are more).</summary>
        static Obj CompleteEventScreen() => Screen("UICompleteEvent", "UICompleteEventScreen(numberComment=@BoxComments/numberComment)",
            Txt("labelNameEvent"), O("imageIcon", "UnityEngine.UI.Image"),
            O("BoxComments", O("trContent"), Txt("numberComment"),
                Inactive(O("prefabComment", "UICompleteEventComment(comment=@comment, photo=@photo, user=@user)", "UnityEngine.Animator",
                    "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UICompleteEventComment.ButtonClick)", Txt("comment"), O("photo", "UnityEngine.UI.Image"), Txt("user"))),
                Btn("commentsArrowLeft", "UICompleteEventScreen.OnButtonPrevComment"), Btn("commentsArrowRight", "UICompleteEventScreen.OnButtonNextComment")),
            Btn("friendArrowLeft", "UICompleteEventScreen.ButtonFriendPrev"), Btn("friendArrowRgiht", "UICompleteEventScreen.ButtonFriendNext"))
            .With("friendBoxes", Many(3, i => O("friendBox" + i, "UICompleteEventFriendBox(imageAvatar=@imageAvatar, labelName=@labelName, labelLevel=@labelLevel)",
                "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UICompleteEventFriendBox.ButtonClick)", O("imageAvatar", "UnityEngine.UI.Image"), Txt("labelName"), Txt("labelLevel"))));

        /// <summary>The props that the items assigner pools (ItemsAssigner.GetFactoryItem by name): a drink in the hand, the sign
        /// over a seller, an interviewer's microphone; two of each.</summary>
        static System.Collections.Generic.List<ItemsAssigner.FactoryItem> Props(params string[] names) => names.Select(n => new ItemsAssigner.FactoryItem
            { name = n, quantity = 2, go = (UnityEngine.GameObject)UnityEngine.Resources.Placeholder(n, typeof(UnityEngine.GameObject)) }).ToList();

        /// <summary>A spot on a venue's floor (x, z).</summary>
        static Obj Spot(float x, float z, string name = "spot") => At(O(name), x, 0f, z);

        /// <summary>A guest's spawn point (PlayerSpawn with its settings, e.g. "aiPlayer=Party").</summary>
        static Obj Spawn(string name, float x, float z, string settings) => At(O(name, "PlayerSpawn(" + settings + ")"), x, 0f, z);

        /// <summary>The anchors the party's characters use (ActionPositions): the dance floor, the idle spots and the entrance.</summary>
        static Obj Positions(Obj[] danceFloor, Obj[] discoIdle) => O("ActionPositions", "ActionPositions", Spot(0f, -4f, "trDoorEntrance"))
            .With("trStartingPlayer", null).With("trDanceFloor", danceFloor).With("trDiscoIdle", discoIdle);

        /// <summary>
        /// A venue (an event scene that Game.OnPlayerExitDoor loads): what Game's loading finds there (the persistent interface
        /// root, whose copy starts it, the items assigner, the cameras, the player's spawn, the portrait makers), its floor
        /// (a tap walks there), its Place, which sets the event up, and the objects the place and its characters use.
        /// </summary>
        static Obj[] Venue(Obj place, params Obj[] objects) => new[]
        {
            O("AudioListenerFollower", "AudioListenerFollower", "UnityEngine.AudioListener"),
            O("GamepadGUIController", "GamepadGUIController"),
            Common(),
            O("ItemsAssigner", "ItemsAssigner").With("factoryItems", Props("vasotubo", "player_alert_sign", "micro")),
            O("RealtimeCharacterGenerator", "RealtimeCharacterGenerator",
                O("prefabInstance", "RealtimeCharacterInstance", O("Camera", "UnityEngine.Camera"),
                    O("player", "PlayerCustomizer(smc=@root_smr)", O("root_smr", "SkinnedMeshCombiner", "UnityEngine.Animator", Skeleton("root"))))),
            O("GenerateYoutubers", "GenerateYoutubers"),
            O("CameraControllers", "CameraControllers", At(Tagged(O("mainCamera", "UnityEngine.Camera", "CameraMove", "MousePick", "MousePickerOutline")
                .With("mask", (UnityEngine.LayerMask)(-1)), "MainCamera"), 0f, 4.24f, -4.24f, 45f).With("target", null))
                .With("ActiveCamera", null).With("PreviousCamera", null),
            O("GameCursorController", "GameCursorController"),
            O("FXPool", "FXPool"),
            At(Box(O("Floor", "TFloor"), 10f, 0.1f, 10f), 0f, -0.1f, 0f),
            Spawn("PlayerSpawn", 0f, -2f, "isMainPlayer=true"),
            place,
        }.Concat(objects).ToArray();

        static Obj Txt(string name) => O(name, "UnityEngine.UI.Text");
        static Obj Btn(string name, string handler, params object[] parts) =>
            O(name, new object[] { "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=" + handler + ")" }.Concat(parts).ToArray());

        /// <summary>The two-button popup (UIGenericPopupBi, shown for HOMO, BI and MARKET popups: a visitor's or friend's
        /// message with its photo): OK and Cancel answer its callback.</summary>
        static Obj PopupBi() => Inactive(O("popBi", "UIGenericPopupBi(labelButtonOk=@buttonOk/labelButtonOk, labelButtonCancel=@buttonCancel/labelButtonCancel)",
            O("image", "UnityEngine.UI.Image"), Txt("textTitle"), Txt("textDes"),
            Btn("buttonOk", "UIGenericPopupBi.OnButtonOk", Txt("labelButtonOk")),
            Btn("buttonCancel", "UIGenericPopupBi.OnButtonCancel", Txt("labelButtonCancel"))));

        /// <summary>The rival's (old me's) popup: a portrait render, the title in its box (hidden when there is no title),
        /// the message and the close button.</summary>
        static Obj PopupRival() => Inactive(O("popRival", "UIGenericPopupRival(textTitle=@content/titleBox/textTitle, textDes=@content/textDes, imagePerson=@content/imagePerson, animator=@)", "UnityEngine.Animator",
            O("content", O("imagePerson", "UnityEngine.UI.RawImage"), O("titleBox", Txt("textTitle")), Txt("textDes"),
                Btn("buttonClose", "UIGenericPopupRival.OnButtonClose"))));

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
                O("panelQuestion", Txt("popupTitle"), Txt("pregunta"), O("sprite", "UnityEngine.UI.Image"),
                    Btn("buttonOK", "UIGenericPopupMiniHistoria.OnButtonOk", Txt("textOK")),
                    Btn("buttonNO", "UIGenericPopupMiniHistoria.OnButtonCancel", Txt("textNO"))),
                Inactive(O("panelAnswer", O("sprite2", "UnityEngine.UI.Image"), Txt("respuesta"),
                    Btn("buttonExit", "UIGenericPopupMiniHistoria.OnButtonExit"))))
                .With("cajas", Many(boxes, i => Inactive(O("caja" + i))))
                .With("iconos", Many(boxes, i => O("icono" + i, "UnityEngine.UI.Image")))
                .With("flechasGood", Many(boxes, i => Inactive(O("flechaGood" + i))))
                .With("flechasBad", Many(boxes, i => Inactive(O("flechaBad" + i))))
                .With("cambios", Many(boxes, i => Txt("cambio" + i)))
                .With("hovers", Many(boxes, i => Txt("hover" + i))));
        }
    }
}
