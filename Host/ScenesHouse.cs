// The house scenes (habitacio_marc_house0..5): one set of objects for all six, as the code only differs by
// the house index; each object is what the code finds or reaches in a house. Also the
// pieces every game scene shares: the character, its states and props, the scene's first roots, the tapping camera.
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The character prefab (Game.prefabPlayer): state manager, customizer, walking, voice and speech bubble. Its root
        /// animator is root_smr's (found by name); what it targets, uses and is driven by is set at run time.</summary>
        static Obj Player() => O("Player", "PlayerStateManager", "PlayerCustomizer(smc=@root_smr)", "CharacterMoveTo", "UnityEngine.AI.NavMeshAgent",
            O("root_smr", "SkinnedMeshCombiner", "UnityEngine.Animator",
                O("root", "BipedBones", O("eyeBone", "UnityEngine.Animator"), O("handBoneR"), O("handBoneL"), O("headBone"), SpineBone())),
            SoundPlayer("soundManager"),
            O("uiBubble", "UIBubble(animatorBase=@)", "UnityEngine.Animator(runtimeAnimatorController=" + BubbleStates + ")", O("bubble", "UnityEngine.Animator"))
                .With("sprites", BubbleSprites()),
            Inactive(Webcam("cameraWebVlog")), Inactive(Webcam("cameraWebInterview")))   // the cameras that film a vlog and an interview
            .With("_root_animator_player", null).With("targetPlayer", null).With("currentObject", null).With("currentAI", null);

        /// <summary>The status bubble's base animator, on UIBubble's own object (a clip's events reach the animator's object only):
        /// `in` shows an icon, `out` hides it.</summary>
        const string BubbleStates = "bubble_in<in;bubble_in>CompleteIn;bubble_in=>bubble_visible;bubble_out<out;bubble_out>CompleteHide;bubble_out=>bubble_hidden";

        /// <summary>A sound player (PlayerSoundManager, which clones the audio source prefab below it when it wakes); on an object of
        /// its own, or its parts beside the other components of the object that plays.</summary>
        static Obj SoundPlayer(string name) => O(name, "PlayerSoundManager", AudioSourcePrefab());
        static Obj AudioSourcePrefab() => O("audioSourcePrefab", "UnityEngine.AudioSource");

        /// <summary>The object placed at (x, y, z) in its parent, turned by the Euler angles (pitch, yaw).</summary>
        static Obj At(Obj o, float x, float y, float z, float pitch = 0f, float yaw = 0f) =>
            o.With("m_LocalPosition", new UnityEngine.Vector3(x, y, z)).With("m_LocalRotation", UnityEngine.Quaternion.Euler(pitch, yaw, 0f));

        /// <summary>A box collider of that size whose base sits on the object's origin.</summary>
        static Obj Box(Obj o, float x, float y, float z) { o.Components.Add("UnityEngine.BoxCollider"); return o.With("center", new UnityEngine.Vector3(0f, y / 2f, 0f)).With("size", new UnityEngine.Vector3(x, y, z)); }

        /// <summary>An object the player uses, at its spot on the floor (x, z): its box collider of that size, the spot the player
        /// uses it from (trStart) and its outline.</summary>
        static Obj Furniture(string name, string type, float x, float z, float sx, float sy, float sz, Obj trStart, params object[] parts) =>
            At(Box(O(name, new object[] { type, "OutlineObject", trStart }.Concat(parts).ToArray()), sx, sy, sz), x, 0f, z).With("player", null);

        /// <summary>The character's animator controller (PlayerCustomizer.animator_controller_to_use, Resources' "Animator/Bip
        /// Controller"), in SceneBuilder.Controller's form: the triggers its states set lead to the states tagged as they wait for.
        /// The parts add their states.</summary>
        static string CharacterStates = "idle<idle;walk<walk";

        /// <summary>The props that the characters' states take from the props pool (a blank object each), by the names the parts add.</summary>
        static readonly System.Collections.Generic.List<string> FactoryItemNames = new System.Collections.Generic.List<string>();

        /// <summary>The props pool (ItemsAssigner, GetFactoryItem by name) on the persistent interface root, the one Game's loading
        /// finds in every scene: it fills it again there, and what a scene's objects ask for at their start (the photocall's sign)
        /// is still there from the scene before (a new copy of a prop whose copies went with that scene).</summary>
        static Obj Props() => O("ItemsAssigner", "ItemsAssigner").With("factoryItems", (System.Func<object>)(() => FactoryItemNames.Select(n =>
            new ItemsAssigner.FactoryItem { name = n, go = (UnityEngine.GameObject)UnityEngine.Resources.Placeholder(n, typeof(UnityEngine.GameObject)), quantity = 1 }).ToList()));

        /// <summary>n objects made by make(i) (array fields of the scene).</summary>
        static Obj[] Many(int n, System.Func<int, Obj> make) => Enumerable.Range(0, n).Select(make).ToArray();

        /// <summary>The video cover renderer (VideoCaratulaGenerator.Instance loads it from Resources): a camera, and the
        /// background quad whose (blank) material gets the cover's background texture.</summary>
        static Obj VideoCoverGenerator() => O("VideoCaratulaGenerator", "UnityEngine.Camera", "VideoCaratulaGenerator", Mesh("bgRenderer"));

        /// <summary>A mesh renderer with its (blank) material, which the code reads or copies.</summary>
        static Obj Mesh(string name, params object[] parts) => O(name, new object[] { "UnityEngine.MeshRenderer" }.Concat(parts).ToArray())
            .With("m_Shared", new[] { new UnityEngine.Material((UnityEngine.Shader)null) { name = "blank" } });

        /// <summary>The radial menu spawner (UISpawner.CreateMenu places a clone of its circular panel on its canvas). The panel's
        /// item button (cloned into a pool of 20) forwards its click with the item id; the centre one cancels (-1); its centre
        /// icon is one of 22 (UICircularMenu.Create indexes 0..21 by the object's type).</summary>
        static Obj Spawner() => O("UISpawner", "UnityEngine.RectTransform", "UnityEngine.Canvas", "UISpawner",
            O("originalCircularPanel", "UnityEngine.RectTransform", "UICircularMenu",
                O("originalButton", "UnityEngine.RectTransform", "UnityEngine.UI.Image", "UICircularMenuButton",
                    "UnityEngine.UI.Button(onClick=UICircularMenuButton.OnButtonClicked)", Text("title")),
                O("originalButtonCentre", "UnityEngine.RectTransform", "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=UICircularMenu.ItemClicked:-1)"),
                Img("imageCenter"))
                .With("spriteIcons", Enumerable.Range(0, 22).Select(i => (UnityEngine.Sprite)UnityEngine.Resources.Placeholder("icon" + i, typeof(UnityEngine.Sprite))).ToArray()));

        /// <summary>A game scene (a house, a venue, a concert hall, a restaurant): the listener, the gamepad's interface and the persistent
        /// interface root (CommonClon with Game and the HUD; a copy of it stands in each), then the scene's objects.</summary>
        static Obj[] GameScene(Obj[] objects) => new[] { O("AudioListenerFollower", "AudioListenerFollower", "UnityEngine.AudioListener"),
            O("GamepadGUIController", "GamepadGUIController"), Common() }.Concat(objects).ToArray();

        /// <summary>A character the code dresses (PlayerCustomizer on a skeleton).</summary>
        static Obj Dressed(string name) => O(name, "PlayerCustomizer(smc=@root_smr)", O("root_smr", "SkinnedMeshCombiner", "UnityEngine.Animator", Skeleton("root")));

        /// <summary>Portrait renders: the template instance (a camera and a character to dress), cloned per portrait.</summary>
        static Obj PortraitRenderer() => O("RealtimeCharacterGenerator", "RealtimeCharacterGenerator",
            O("prefabInstance", "RealtimeCharacterInstance", O("Camera", "UnityEngine.Camera"), Dressed("player")));

        /// <summary>The main camera: it orbits the room's centre (CameraMove takes its pitch and yaw from its rotation, 6 m away) and
        /// picks what a tap hits (MousePick, MousePickerOutline beside CameraMove).</summary>
        static Obj TapCamera() => O("CameraControllers", "CameraControllers", At(Tagged(O("mainCamera", "UnityEngine.Camera", "CameraMove", "MousePick", "MousePickerOutline")
            .With("mask", (UnityEngine.LayerMask)(-1)), "MainCamera"), 0f, 4.24f, -4.24f, 45f).With("target", null)).With("ActiveCamera", null).With("PreviousCamera", null);

        /// <summary>A house: the house objects, then those the parts add.</summary>
        static Obj[] House() => GameScene(new[]
        {
            O("PlayerSpawn", "PlayerSpawn(isMainPlayer=true)"),
            PortraitRenderer(),
            O("Door", "UnityEngine.Animator", "Door"),
            PortraitGenerator(),   // ScenesSocial.cs
            TapCamera(),   // no other camera is active at start
            O("GameCursorController", "GameCursorController"),
            O("FXPool", "FXPool"),
            // The room's floor (a tap on it walks there), 8 m square around the origin, its top at y = 0.
            At(Box(O("Floor", "TFloor"), 8f, 0.1f, 8f), 0f, -0.1f, 0f),
            // The spots a visitor with nothing to use walks to (ActionPositions.trDanceFloor, AI_Base.ForceWalk; a collaborator
            // dances at one, its TActionObject): apart, and off the camera's line to the furniture, the other spots and where the
            // player stands (its start, the door, the furniture's use spots), so each character there is tapped on its own. The
            // player starts at PlayerSpawn, visitors come in by the door.
            O("ActionPositions", "ActionPositions").With("trStartingPlayer", null).With("trDoorEntrance", null).With("trDanceFloor",
                new[] { (-1.6f, -2.4f), (-1.2f, 0f), (-0.6f, 1f), (1f, 1f), (2.4f, -0.2f), (-0.4f, -2.2f) }
                    .Select((s, i) => At(O("spot" + i, "TActionObject(trStart=@)"), s.Item1, 0f, s.Item2)).ToArray()),
            // What ObjectsLoader.InitScene finds: the channel room loader (its anchors get the channel's room prefab,
            // ChannelRoom), the decoration anchors and the PC of group 0 (the group a new game's tech is in).
            O("ObjectsLoaderChannel", "ObjectsLoaderChannel"),
            O("Decorations", "ObjectsLoaderContainer"),
            // The PC stands at its own spot, the player uses it from trStart in front of it; a PC's platform is PC (not for sale); its
            // webcam's camera films the player recording; it wears and breaks.
            At(Box(O("PC", "ObjectsLoaderComputer", "TComputer(platform=PC, cameraWebcamRT=@cameraWebRT, canBreak=true)", "OutlineObject", At(O("trStart"), 0f, 0f, -1f),
                Webcam("cameraWebRT")), 1f, 1f, 1f), 2f, 0f, 2f)
                .With("player", null),
        }.Concat(HouseObjects).ToArray());

        /// <summary>A channel's room prefab (ObjectsLoaderChannel loads it per house): the channel's objects loader and its shelf
        /// (ObjectsLoader.InitScene finds the GameShelf in it), and the channel's objects.</summary>
        static void ChannelRoom(string path, string loader, string shelf, params Obj[] objects)
        {
            for (int house = 0; house < 6; house++)
                Prefabs[path + house] = O(path.Substring(path.LastIndexOf('/') + 1) + house, new object[] { loader, shelf }.Concat(objects).ToArray());
        }

        /// <summary>The same object under another name: its components, children and values are the original's (what a part adds to
        /// one, e.g. the monitor's canvas, the other has too).</summary>
        static Obj Renamed(Obj o, string name) => new Obj { Name = name, Active = o.Active, Tag = o.Tag, Components = o.Components, Children = o.Children, Values = o.Values };

        /// <summary>The prefabs that the house objects load: the basic PC's parts and each channel's room.</summary>
        static void ChannelRooms()
        {
            // The PC's parts (ObjectsLoader.CreateTech loads PC_PARTS/TYPE/TYPE_level), each level that Technology_item.csv holds (the
            // basic parts, their better levels, the top parts and the chromas); the loader sets their computer, the monitor takes its shop
            // and editor screens from UIController when it first shows them. The better headphones have their renderer (THeadphone's
            // Start reads it); the better software comes in its parcel as a prop.
            foreach (string part in new[] { "CASE:TCase:0,1,2", "KEYBOARD:TKeyboard:0,1", "MONITOR:TMonitor:0,1,2", "MOUSE:TMouse:0,1", "WEBCAM:TWebcam:0,1", "MICRO:TMicro:0,1", "CROMA:TCroma:0,1,2" })
            {
                string[] p = part.Split(':');
                Obj basic = O(p[0], p[1]).With("computer", null).With("shopScreen", null).With("editorScreen", null);
                foreach (string level in p[2].Split(',')) Prefabs["PC_PARTS/" + p[0] + "/" + p[0] + "_" + level] = Renamed(basic, p[0] + "_" + level);
            }
            Prefabs["PC_PARTS/HEADPHONES/HEADPHONES_1"] = Mesh("HEADPHONES_1", "THeadphone").With("computer", null);
            FactoryItemNames.Add("software_2");
            // The gaming room's games collection stands at its own spot (the tutorial's video step leads the player to it).
            ChannelRoom("Gaming/CONSOLES_POSITIONER_HOUSE_", "ObjectsLoaderConsoles", "GameShelfGaming",
                Furniture("GamesCollection", "TCollectionGames", -2f, 2.5f, 1.5f, 2f, 0.5f, At(O("trStart"), 0f, 0f, -1f)));
            ChannelRoom("Musica/MusicStudioRoom_", "ObjectsLoaderMusic", "GameShelfMusic");
            ChannelRoom("Cocina/Cocina_setsRooms/COOKING_SET_HOUSE", "ObjectsLoaderCocina", "GameShelfCocina");
        }
    }
}
