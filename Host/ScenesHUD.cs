// The persistent interface root of the houses (CommonClon: Game, UIController with the HUD, tutorial and screen
// canvases, UISpawner) and the HUD's parts.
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

        /// <summary>The tutorial overlay: three tooltip slots (UITutorial.ShowTooltip clamps to 0..2), each with its texts,
        /// objective box and objective template (a Text with an animator and a "TextComplete" Text).</summary>
        static Obj Tutorial() => O("UITutorial", "UITutorial")
            .With("tooltips", Many(3, i => O("tooltip" + i)))
            .With("tooltipstitleBox", Many(3, i => O("tooltipTitleBox" + i)))
            .With("tooltipstitle", Many(3, i => O("tooltipTitle" + i, "UnityEngine.UI.Text")))
            .With("tooltipstext", Many(3, i => O("tooltipText" + i, "UnityEngine.UI.Text")))
            .With("boxObjects", Many(3, i => O("boxObjects" + i)))
            .With("boxObjectsContainer", Many(3, i => O("boxObjectsContainer" + i)))
            .With("objectPrefab", Many(3, i => O("objectPrefab" + i, "UnityEngine.UI.Text", "UnityEngine.Animator", O("TextComplete", "UnityEngine.UI.Text"))))
            .With("hintBoxes", Many(3, i => O("hintBox" + i)))
            .With("hintTexts", Many(3, i => O("hintText" + i, "UnityEngine.UI.Text")))
            .With("smallAvatars", Many(2, i => O("smallAvatar" + i, "UnityEngine.UI.Image")));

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

        /// <summary>The HUD (UIController.uiGame): user info, recording bar, missions, and one options button (and bar) per UIGame.HUDOptions.</summary>
        static Obj HUD()
        {
            string[] options = System.Enum.GetNames(typeof(UIGame.HUDOptions));
            return O("UIGame", "UIGame", O("userInfo", "UIUserInfo"), O("uiRec", "UIRec"), Missions())
                .With("buttonBoxOptions", options.Select(n => O("button" + n, "UnityEngine.UI.Image", "UnityEngine.UI.Button")).ToArray())
                .With("buttonBoxOptionsBar", options.Select(n => O("bar" + n, "UnityEngine.UI.Image", "UnityEngine.UI.Button")).ToArray());
        }

        /// <summary>The persistent interface root (CommonClon with Game, the HUD and UISpawner).</summary>
        static Obj Common() => O("Common", "CommonClon",
            O("Game", "Game").With("player", new PlayerStateManager[1]).With("prefabPlayer", Player())
                .With("momReference", null).With("companionReference", null).With("loverReference", null),
            O("UIController", "UIController",
                Canvas("canvasHUD", HUD()),
                Canvas("canvasExtra", O("UIBoxCursorPad", "UnityEngine.RectTransform", "UIBoxCursorPad", "UnityEngine.Animator")),
                Canvas("canvasNotification", O("uiNotificationsManager", "UINotificationsManager", O("notification", "UINotification", "UnityEngine.Animator"))),
                Canvas("canvasScreens"),
                Canvas("canvasPopups"),
                Canvas("canvasTutorial", Tutorial())),
            Spawner());
    }
}
