// The channels' collections (issue 11, jobs 16-18): the cover generator, the gaming room's shelf (game boxes, console
// anchors, the consoles collection) and its consoles, the music room's shelf and instruments, their screens (consoles
// collection, selling, songs collection, composing, the music video's creativity, the concert and its result) and the
// concert halls.
using System.Linq;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The object placed at (x, y, z) in its parent.</summary>
        static Obj Spot(Obj o, float x, float y, float z) => o.With("m_LocalPosition", new UnityEngine.Vector3(x, y, z));

        /// <summary>A box collider of that size whose base sits on the object's origin.</summary>
        static Obj Solid(Obj o, float x, float y, float z)
        {
            o.Components.Add("UnityEngine.BoxCollider");
            return o.With("center", new UnityEngine.Vector3(0f, y / 2f, 0f)).With("size", new UnityEngine.Vector3(x, y, z));
        }

        /// <summary>A blank material (a renderer whose material the code reads or copies).</summary>
        static UnityEngine.Material[] Blank() => new[] { new UnityEngine.Material((UnityEngine.Shader)null) { name = "blank" } };

        /// <summary>A mesh renderer with its material.</summary>
        static Obj Mesh(string name, params object[] parts) => O(name, new object[] { "UnityEngine.MeshRenderer" }.Concat(parts).ToArray()).With("m_Shared", Blank());

        /// <summary>The game/song/recipe cover renderer (CaratulaGenerator.Instance loads it from Resources): a camera, the
        /// background and side strip quads (their materials are copied in Awake), the title and the channel's groups.</summary>
        static Obj CoverGenerator() => O("GameCaratulaGenerator", "UnityEngine.Camera", "CaratulaGenerator",
            Mesh("bgRenderer"), Mesh("conRenderer"), O("titleText", "UnityEngine.UI.Text", "UnityEngine.UI.Outline"),
            O("gamingGroup"), O("musicGroup"), O("cocinaGroup", O("cocina_ingrediente1", "UnityEngine.SpriteRenderer"),
                O("cocina_ingrediente2", "UnityEngine.SpriteRenderer"), O("cocina_ingrediente3", "UnityEngine.SpriteRenderer"),
                O("cocina_ingrediente_special", "UnityEngine.SpriteRenderer")));

        /// <summary>The gaming platforms the data sells (Gaming_platform.csv), but the PC, which ObjectsLoaderComputer places.</summary>
        static readonly string[] Consoles = { "ConsoleB1G4" };

        /// <summary>A console (ObjectsLoaderConsoles.CreateConsole loads Gaming/GamingPlatforms/NAME): its menu sells it; its
        /// renderer's size lays it on the shelf.</summary>
        static Obj Console(string platform) => Solid(Mesh(platform, "TConsole(platform=" + platform + ")", "OutlineObject"), 0.5f, 0.3f, 0.4f)
            .With("associatedTelevision", null).With("player", null).With("trStart", null).With("trDuoPassive", null).With("goCameraWhenUsed", null).With("cameraWebRT", null);

        /// <summary>Adds the collections' parts to the gaming room prefab (ChannelRoom): the game boxes (GameShelf fills one
        /// per owned game), the console anchors on the shelf (consolesRefs, the loader's shelfConsoles) and in use (each
        /// named as its platform), where the player plays, the cameras, and the consoles collection at its own spot.</summary>
        static void GamingRoom(Obj room)
        {
            room.Components[room.Components.IndexOf("ObjectsLoaderConsoles")] = "ObjectsLoaderConsoles(shelfConsoles=@consolesRefs)";
            room.Components[room.Components.IndexOf("GameShelfGaming")] = "GameShelfGaming(colliderSecondShelves=@ConsolesCollection)";
            room.Children.Add(O("boxesShelfParent", Many(4, i => Mesh("box" + i))));
            room.Children.Add(Spot(O("consolesRefs", Consoles.Select(c => O(c)).ToArray()), -3.4f, 1f, 1.2f));
            room.Children.Add(Spot(O("consolesActive", Consoles.Select(c => O(c)).ToArray()), 0.5f, 0.5f, 3.4f));
            foreach (string spot in new[] { "consoleStartAction", "portableStartAction", "tabletStartAction" })
            {
                room.Children.Add(Spot(O(spot), 0.5f, 0f, 2.6f));
                room.Children.Add(Spot(O(spot + "Pasive"), 1.1f, 0f, 2.6f));
            }
            room.Children.Add(Inactive(O("cameraConsolesAndMobile", "UnityEngine.Camera")));
            room.Children.Add(Inactive(O("cameraPortablesAndTablets", "UnityEngine.Camera")));
            room.Children.Add(Inactive(O("webCameraConsolesAndMobile", "UnityEngine.Camera", "CameraWebCamRealtimeRT")));
            room.Children.Add(Inactive(O("webCameraPortablesAndTablets", "UnityEngine.Camera", "CameraWebCamRealtimeRT")));
            room.Children.Add(Inactive(O("movingCamera", "UnityEngine.Camera")));
            room.Children.Add(Spot(O("endFirstCameraTransform"), -2f, 1.5f, 1f));
            room.Children.Add(Spot(O("endSecondCameraTransform"), -3.4f, 1.5f, 0f));
            room.Children.Add(Spot(Solid(O("ConsolesCollection", "TCollectionConsoles", "OutlineObject", Spot(O("trStart"), 0f, 0f, -1f)), 1f, 2f, 0.5f), -3.4f, 0f, 1.2f)
                .With("player", null));
        }

        /// <summary>The instruments the data sells or gives (Instrument_data.csv: the microphone every music game starts with, a
        /// keyboard), named as their InstrumentDAO.Instrument (ObjectsLoaderMusic loads Musica/Instruments/NAME).</summary>
        static readonly string[] Instruments = { "Micro1", "Piano2" };

        /// <summary>An instrument: its first child holds the pose it takes on its anchor; its menu sells it.</summary>
        static Obj Instrument(string instrument) => Solid(Mesh(instrument, "TGenericInstrument(instrument=" + instrument + ")", "OutlineObject", O("pose")), 0.6f, 1f, 0.6f)
            .With("player", null).With("trStart", null).With("trDuoPassive", null).With("goCameraWhenUsed", null).With("cameraWebRT", null)
            .With("assignedPlaySeat", null);

        /// <summary>Adds the music room's parts to its prefab (ChannelRoom): the song boxes, a playing seat with its camera spots,
        /// the instrument anchors by size (the microphone's and the chroma's own), the duet's second seat, the cameras and the
        /// music shelf at its own spot.</summary>
        static void MusicRoom(Obj room)
        {
            room.Children.Add(O("boxesShelfParent", Many(4, i => Mesh("box" + i))));
            room.Children.Add(Spot(O("seat0", "ObjectsLoaderMusic_SeatDefinition(positionActive=@positionActive)", O("positionActive"),
                O("cameraPositionSmallInstruments"), O("cameraPositionBigInstruments")), 0.5f, 0f, 2.6f).With("positionPasive", null).With("isBeingUsed", null));
            room.Children.Add(Spot(O("dueto", "ObjectsLoaderMusic_PasiveSeat", O("actionPosition"), O("taburete"), O("peana"), O("anchorMedium"), O("anchorBig"),
                O("cameraPositionSmallInstruments"), O("cameraPositionBigInstruments")), 1.2f, 0f, 2.6f));
            room.Children.Add(Spot(O("anchorMicro"), -1.6f, 0f, 3.4f));
            room.Children.Add(Spot(O("anchorCroma"), -2.6f, 0f, 3.4f));
            room.Children.Add(Inactive(O("cameraInstrument", "UnityEngine.Camera")));
            room.Children.Add(Inactive(O("webCameraInstrument", "UnityEngine.Camera", "CameraWebCamRealtimeRT")));
            room.Children.Add(Spot(Solid(O("MusicShelf", "TMusicShelf", "OutlineObject", Spot(O("trStart"), 0f, 0f, -1f)), 1f, 2f, 0.5f), -3.4f, 0f, 1.2f)
                .With("player", null));
            room.Components[room.Components.IndexOf("ObjectsLoaderMusic")] = "ObjectsLoaderMusic(instrumentStartActions=*, duetoSpot=@dueto)";
            room.With("anchorsSmall", new[] { Spot(O("small0"), 0.5f, 0f, 3.4f) }).With("anchorsMedium", new[] { Spot(O("medium0"), -0.5f, 0f, 3.4f) })
                .With("anchorsBig", new[] { Spot(O("big0"), 3.2f, 0f, 3.4f) });
        }

        static Obj Button(string name, string handler, params object[] parts) =>
            O(name, new object[] { "UnityEngine.UI.Image", "UnityEngine.UI.Button(onClick=" + handler + ")" }.Concat(parts).ToArray());
        static Obj Label(string name) => O(name, "UnityEngine.UI.Text");
        static Obj Picture(string name) => O(name, "UnityEngine.UI.Image");

        /// <summary>The consoles collection (the camera's zoom to the consoles shelf opens it): close, and the shop.</summary>
        static Obj ConsolesScreen() => Screen("UIClosetConsoles", "UIConsolesCollection",
            Button("closeButton", "UIConsolesCollection.OnButtonClose"), Button("shopButton", "UIConsolesCollection.OnButtonShop"));

        /// <summary>Selling a console, game, song, instrument or recipe: what it is, the price paid back, confirm or cancel.</summary>
        static Obj SellScreen() => Screen("UISellItem", "UISellItem", Label("textSell"), Label("reward"), Label("initialCost"),
            Picture("sellPhoto"), Picture("sellLogo"), Button("buttonSell", "UISellItem.ButtonConfirmSell"), Button("buttonCancel", "UISellItem.ButtonCancel"));

        static partial void AddCollections()
        {
            Prefabs["New_GUI/UIClosetConsoles/UIClosetConsoles"] = ConsolesScreen();
            Prefabs["New_GUI/UISellItem/UISellItem"] = SellScreen();
            Prefabs["Prefabs/GameCaratulaGenerator"] = CoverGenerator();
            foreach (string c in Consoles) Prefabs["Gaming/GamingPlatforms/" + c] = Console(c);
            foreach (string i in Instruments) Prefabs["Musica/Instruments/" + i] = Instrument(i);
            for (int house = 0; house < 6; house++)
            {
                GamingRoom(Prefabs["Gaming/CONSOLES_POSITIONER_HOUSE_" + house]);
                MusicRoom(Prefabs["Musica/MusicStudioRoom_" + house]);
            }
        }
    }
}
