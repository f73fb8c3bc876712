// The scene table: for each scene name the code loads, the root objects the code needs and the components on
// each, given by type name (resolved from Assembly-CSharp, then UnityEngine; a missing type is reported once
// and skipped). See /work/shared/inventory/scenes.md for what each scene needs.
using System.Collections.Generic;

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
        /// <summary>Serialized field values set in the scene (field name -> value), on the components that have that field.</summary>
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
        /// <summary>A field value: this object made a child of the one holding the field (a scene reference, not a prefab).</summary>
        public sealed class Child { public Obj Obj; }
        public static Child In(Obj o) => new Child { Obj = o };

        /// <summary>Scene names in build order (Scene.buildIndex).</summary>
        public static readonly List<string> BuildOrder = new List<string>
        {
            "SceneQualityChanger", "splashscreen", "Descarga", "main", "Intro Cinematic 2", "characterCreation",
            "habitacio_marc_house0", "habitacio_marc_house1", "habitacio_marc_house2", "habitacio_marc_house3", "checkpoint_loader",
        };

        /// <summary>Scene name -> root objects.</summary>
        public static readonly Dictionary<string, Obj[]> Table = new Dictionary<string, Obj[]>
        {
            ["splashscreen"] = new[]
            {
                O("Splashscreen", "Splashscreen"),
                O("UISplashScreen", "UISplashScreen"),
                O("InputEventManager", "InputEventManager",
                    O("EventSystem", "UnityEngine.EventSystems.EventSystem", "UnityEngine.EventSystems.StandaloneInputModule")),
            },
            ["habitacio_marc_house0"] = House(),
            ["habitacio_marc_house1"] = House(),
            ["habitacio_marc_house2"] = House(),
            ["habitacio_marc_house3"] = House(),
            ["habitacio_marc_house4"] = House(),
            ["habitacio_marc_house5"] = House(),
            ["checkpoint_loader"] = new[] { O("CheckpointLoader", "CheckpointLoader") },
        };

        /// <summary>Resources path -> prefab root (same form as a scene object), for prefabs whose components the code expects.</summary>
        public static readonly Dictionary<string, Obj> Prefabs = new Dictionary<string, Obj>
        {
            ["Prefabs/UILoading"] = O("UILoading", "UILoading"),
            ["New_GUI/UIOptions/UIOptions"] = PauseMenu(),
        };
    }
}
