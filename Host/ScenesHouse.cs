// The house scenes (habitacio_marc_house0..5): one set of objects for all six, as the code only differs by
// the house index. What each object is for: /work/shared/inventory/scenes.md ("habitacio_marc_house0").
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
        static Obj Player() => O("Player", "PlayerStateManager", "PlayerCustomizer", "CharacterMoveTo", "UnityEngine.AI.NavMeshAgent",
            O("smc", "SkinnedMeshCombiner", "UnityEngine.Animator",
                O("root", "BipedBones", O("eyeBone", "UnityEngine.Animator"), O("handBoneR"), O("handBoneL"), O("headBone"))),
            O("soundManager", "PlayerSoundManager", O("audioSourcePrefab", "UnityEngine.AudioSource")),
            O("uiBubble", "UIBubble", O("animatorBase", "UnityEngine.Animator", O("bubble", "UnityEngine.Animator"))));

        /// <summary>A house: the persistent interface root (CommonClon with Game and the HUD) and the house objects.</summary>
        static Obj[] House() => new[]
        {
            O("AudioListenerFollower", "AudioListenerFollower", "UnityEngine.AudioListener"),
            O("GamepadGUIController", "GamepadGUIController"),
            O("Common", "CommonClon",
                O("Game", "Game").With("player", new PlayerStateManager[1]).With("prefabPlayer", Player())
                    .With("momReference", null).With("companionReference", null).With("loverReference", null),
                O("UIController", "UIController",
                    Canvas("canvasHUD", O("UIGame", "UIGame", O("userInfo", "UIUserInfo"), O("uiRec", "UIRec"))),
                    Canvas("canvasExtra", O("UIBoxCursorPad", "UIBoxCursorPad")),
                    Canvas("canvasNotification", O("uiNotificationsManager", "UINotificationsManager", O("notification", "UINotification", "UnityEngine.Animator"))),
                    Canvas("canvasScreens"),
                    Canvas("canvasPopups"),
                    Canvas("canvasTutorial", O("UITutorial", "UITutorial"))),
                O("UISpawner", "UnityEngine.Canvas", "UISpawner", O("originalCircularPanel", "UICircularMenu"))),
            O("ItemsAssigner", "ItemsAssigner"),
            O("PlayerSpawn", "PlayerSpawn").With("isMainPlayer", true),
            O("RealtimeCharacterGenerator", "RealtimeCharacterGenerator"),
            O("CameraControllers", "CameraControllers", O("mainCamera", "UnityEngine.Camera", "CameraMove")),
        };
    }
}
