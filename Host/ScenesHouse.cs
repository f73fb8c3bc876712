// The house scenes (habitacio_marc_house0..5): one set of objects for all six, as the code only differs by
// the house index. What each object is for: /work/shared/inventory/scenes.md ("habitacio_marc_house0").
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

        /// <summary>The character prefab (Game.prefabPlayer): state manager, customizer, walking, voice and speech bubble.</summary>
        static Obj Player() => O("Player", "PlayerStateManager", "PlayerCustomizer(smc=@root_smr)", "CharacterMoveTo", "UnityEngine.AI.NavMeshAgent",
            O("root_smr", "SkinnedMeshCombiner", "UnityEngine.Animator",
                O("root", "BipedBones", O("eyeBone", "UnityEngine.Animator"), O("handBoneR"), O("handBoneL"), O("headBone"))),
            O("soundManager", "PlayerSoundManager", O("audioSourcePrefab", "UnityEngine.AudioSource")),
            O("uiBubble", "UIBubble", O("animatorBase", "UnityEngine.Animator", O("bubble", "UnityEngine.Animator"))));

        /// <summary>n objects made by make(i) (array fields of the scene).</summary>
        static Obj[] Many(int n, System.Func<int, Obj> make) => Enumerable.Range(0, n).Select(make).ToArray();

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

        /// <summary>The pause menu (UIController.ShowPause loads it from New_GUI/UIOptions/UIOptions): save, options and exit.</summary>
        static Obj PauseMenu() => O("UIOptions", "UnityEngine.Animator", "UIOptionsScreen",
            O("gameOptions", "UIMainGameOptions", O("panelGeneral", "UIMainOptionsPanel_General",
                O("dropLanguage", "UnityEngine.UI.Dropdown", O("captionText", "UnityEngine.UI.Text")))));

        /// <summary>The video cover renderer (VideoCaratulaGenerator.Instance loads it from Resources): a camera, and the
        /// background quad whose (blank) material gets the cover's background texture.</summary>
        static Obj VideoCoverGenerator() => O("VideoCaratulaGenerator", "UnityEngine.Camera", "VideoCaratulaGenerator",
            O("bgRenderer", "UnityEngine.MeshRenderer").With("m_Shared", new[] { new UnityEngine.Material((UnityEngine.Shader)null) { name = "blank" } }));

        /// <summary>A house: the persistent interface root (CommonClon with Game and the HUD) and the house objects.</summary>
        static Obj[] House() => new[]
        {
            O("AudioListenerFollower", "AudioListenerFollower", "UnityEngine.AudioListener"),
            O("GamepadGUIController", "GamepadGUIController"),
            O("Common", "CommonClon",
                O("Game", "Game").With("player", new PlayerStateManager[1]).With("prefabPlayer", Player())
                    .With("momReference", null).With("companionReference", null).With("loverReference", null),
                O("UIController", "UIController",
                    Canvas("canvasHUD", HUD()),
                    Canvas("canvasExtra", O("UIBoxCursorPad", "UnityEngine.RectTransform", "UIBoxCursorPad")),
                    Canvas("canvasNotification", O("uiNotificationsManager", "UINotificationsManager", O("notification", "UINotification", "UnityEngine.Animator"))),
                    Canvas("canvasScreens"),
                    Canvas("canvasPopups"),
                    Canvas("canvasTutorial", Tutorial())),
                O("UISpawner", "UnityEngine.Canvas", "UISpawner", O("originalCircularPanel", "UICircularMenu"))),
            O("ItemsAssigner", "ItemsAssigner"),
            O("PlayerSpawn", "PlayerSpawn(isMainPlayer=true)"),
            // Portrait renders: the template instance (a camera and a customisable character), cloned per portrait.
            O("RealtimeCharacterGenerator", "RealtimeCharacterGenerator",
                O("prefabInstance", "RealtimeCharacterInstance", O("Camera", "UnityEngine.Camera"),
                    O("player", "PlayerCustomizer(smc=@root_smr)", O("root_smr", "SkinnedMeshCombiner", "UnityEngine.Animator", Skeleton("root"))))),
            O("Door", "UnityEngine.Animator", "Door"),
            O("SelfieCamera", "UnityEngine.Camera", "SelfieCamera"),
            O("GenerateYoutubers", "GenerateYoutubers"),
            O("CameraControllers", "CameraControllers", O("mainCamera", "UnityEngine.Camera", "CameraMove")),
            // What ObjectsLoader.InitScene finds: the channel room loader (its anchors get the channel's room prefab,
            // ChannelRoom), the decoration anchors and the PC of group 0 (the group a new game's tech is in).
            O("ObjectsLoaderChannel", "ObjectsLoaderChannel"),
            O("Decorations", "ObjectsLoaderContainer"),
            O("PC", "ObjectsLoaderComputer", "TComputer", "UnityEngine.BoxCollider", "OutlineObject").With("player", null),
        };

        /// <summary>A channel's room prefab (ObjectsLoaderChannel loads it per house): the channel's objects loader and its shelf
        /// (ObjectsLoader.InitScene finds the GameShelf in it).</summary>
        static void ChannelRoom(string path, string loader, string shelf)
        {
            for (int house = 0; house < 6; house++)
                Prefabs[path + house] = O(path.Substring(path.LastIndexOf('/') + 1) + house, loader, shelf);
        }

        static Scenes()
        {
            ChannelRoom("Gaming/CONSOLES_POSITIONER_HOUSE_", "ObjectsLoaderConsoles", "GameShelfGaming");
            ChannelRoom("Musica/MusicStudioRoom_", "ObjectsLoaderMusic", "GameShelfMusic");
            ChannelRoom("Cocina/Cocina_setsRooms/COOKING_SET_HOUSE", "ObjectsLoaderCocina", "GameShelfCocina");
        }
    }
}
