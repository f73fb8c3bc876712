// The house scenes (habitacio_marc_house0..5): one set of objects for all six, as the code only differs by
// the house index. What each object is for: /work/shared/inventory/scenes.md ("habitacio_marc_house0").
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The character prefab (Game.prefabPlayer): state manager, customizer, walking, voice and speech bubble.</summary>
        static Obj Player() => O("Player", "PlayerStateManager", "PlayerCustomizer(smc=@root_smr)", "CharacterMoveTo", "UnityEngine.AI.NavMeshAgent",
            O("root_smr", "SkinnedMeshCombiner", "UnityEngine.Animator",
                O("root", "BipedBones", O("eyeBone", "UnityEngine.Animator"), O("handBoneR"), O("handBoneL"), O("headBone"))),
            O("soundManager", "PlayerSoundManager", O("audioSourcePrefab", "UnityEngine.AudioSource")),
            O("uiBubble", "UIBubble", O("animatorBase", "UnityEngine.Animator", O("bubble", "UnityEngine.Animator"))).With("sprites", BubbleSprites()));

        /// <summary>n objects made by make(i) (array fields of the scene).</summary>
        static Obj[] Many(int n, System.Func<int, Obj> make) => Enumerable.Range(0, n).Select(make).ToArray();

        /// <summary>The video cover renderer (VideoCaratulaGenerator.Instance loads it from Resources): a camera, and the
        /// background quad whose (blank) material gets the cover's background texture.</summary>
        static Obj VideoCoverGenerator() => O("VideoCaratulaGenerator", "UnityEngine.Camera", "VideoCaratulaGenerator",
            O("bgRenderer", "UnityEngine.MeshRenderer").With("m_Shared", new[] { new UnityEngine.Material((UnityEngine.Shader)null) { name = "blank" } }));

        /// <summary>The radial menu spawner (UISpawner.CreateMenu clones its circular panel).</summary>
        static Obj Spawner() => O("UISpawner", "UnityEngine.Canvas", "UISpawner", O("originalCircularPanel", "UICircularMenu"));

        /// <summary>A house: the persistent interface root (CommonClon with Game and the HUD), the house objects, then those the parts add.</summary>
        static Obj[] House() => new[]
        {
            O("AudioListenerFollower", "AudioListenerFollower", "UnityEngine.AudioListener"),
            O("GamepadGUIController", "GamepadGUIController"),
            Common(),
            O("ItemsAssigner", "ItemsAssigner").With("factoryItems", (System.Func<object>)FactoryItems),
            O("PlayerSpawn", "PlayerSpawn(isMainPlayer=true)"),
            // Portrait renders: the template instance (a camera and a customisable character), cloned per portrait.
            O("RealtimeCharacterGenerator", "RealtimeCharacterGenerator",
                O("prefabInstance", "RealtimeCharacterInstance", O("Camera", "UnityEngine.Camera"),
                    O("player", "PlayerCustomizer(smc=@root_smr)", O("root_smr", "SkinnedMeshCombiner", "UnityEngine.Animator", Skeleton("root"))))),
            O("Door", "UnityEngine.Animator", "Door"),
            O("GenerateYoutubers", "GenerateYoutubers"),
            O("CameraControllers", "CameraControllers", Tagged(O("mainCamera", "UnityEngine.Camera", "CameraMove").With("target", null).With("m_LocalRotation", UnityEngine.Quaternion.Euler(45f, 0f, 0f)), "MainCamera")),
            // What ObjectsLoader.InitScene finds: the channel room loader (its anchors get the channel's room prefab,
            // ChannelRoom), the decoration anchors and the PC of group 0 (the group a new game's tech is in).
            O("ObjectsLoaderChannel", "ObjectsLoaderChannel"),
            O("Decorations", "ObjectsLoaderContainer"),
            O("PC", "ObjectsLoaderComputer", "TComputer", "UnityEngine.BoxCollider", "OutlineObject").With("player", null),
        }.Concat(HouseObjects).ToArray();

        /// <summary>A channel's room prefab (ObjectsLoaderChannel loads it per house): the channel's objects loader and its shelf
        /// (ObjectsLoader.InitScene finds the GameShelf in it).</summary>
        static void ChannelRoom(string path, string loader, string shelf)
        {
            for (int house = 0; house < 6; house++)
                Prefabs[path + house] = O(path.Substring(path.LastIndexOf('/') + 1) + house, loader, shelf);
        }

        static void ChannelRooms()
        {
            ChannelRoom("Gaming/CONSOLES_POSITIONER_HOUSE_", "ObjectsLoaderConsoles", "GameShelfGaming");
            ChannelRoom("Musica/MusicStudioRoom_", "ObjectsLoaderMusic", "GameShelfMusic");
            ChannelRoom("Cocina/Cocina_setsRooms/COOKING_SET_HOUSE", "ObjectsLoaderCocina", "GameShelfCocina");
        }
    }
}
