// Stand-in for the engine's scenes, which are not in the repository: scene N is its controller on a new
// GameObject plus the few objects the code looks up by tag, with every null serialized reference of an
// engine object type filled as the scene's objects would be (one shared component per type, a new
// GameObject per GameObject field, an empty array for arrays), shaped where the code relies on it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>Scene names by build index: 1 sign-in and 5 setup are not in the code.</summary>
    public static readonly string[] names = { "", "signin", "talsaromainmenu", "talsaromain", "talsarodeviceeditor", "setup" };

    /// <summary>The objects the code finds by tag in each scene: tag, then the component it reads there.</summary>
    static readonly Dictionary<int, (string tag, string component)[]> tagged = new Dictionary<int, (string, string)[]>
    {
        [3] = new[] { ("tutoforge", "tuto"), ("render2ddiag", "UnityEngine.UI.RawImage"), ("transitionma", null) },
        [4] = new[] { ("render2ddiag", "UnityEngine.UI.RawImage") },
    };

    /// <summary>Where a scene's code relies on the shape of its objects, by field name: the size of the arrays it
    /// indexes (each element its own object), the objects it reads a RectTransform from, and the objects whose
    /// parent (their button) it shows or hides.</summary>
    class shape
    {
        public Dictionary<string, int> arrays = new Dictionary<string, int>();
        public HashSet<string> rects = new HashSet<string>(), parented = new HashSet<string>();
        // components that sit beside another one on the same object in the scene
        public Dictionary<string, string[]> companions = new Dictionary<string, string[]>();
        // objects that sit in a closed panel until the code opens it
        public HashSet<string> inclosedpanel = new HashSet<string>();
    }

    static readonly Dictionary<int, shape> shapes = new Dictionary<int, shape>
    {
        [4] = new shape { inclosedpanel = { "colorpicker" } },
        [3] = new shape
        {
            arrays = { ["msgs"] = 10, ["tooloboxtransformsif"] = 12, ["tooloboxphysicsif"] = 4, ["tooloboxlabelsif"] = 1, ["objecttabs"] = 4, ["objecttabsbuttons"] = 4 },
            rects = { "msgs", "panelobject", "library", "duplicatescratchblock", "deletescratchblock" },
            companions = { ["iseditor"] = new[] { "display", "UnityEngine.UI.AltSDK2DrawingPaint" } },
            parented = { "progrunning", "prognotrunning", "pmanualmode", "pscratchmode", "ppythonmode", "pmanualmode2", "pscratchmode2", "ppythonmode2" },
        },
    };

    public static void install()
    {
        UnityEngine.SceneManagement.SceneManager.names = names;
        EngineLoop.sceneloader = i => build(i);
    }

    static Type find(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
        ?? (name.Contains('.') ? null : Type.GetType(name + ", Simulator"));

    /// <summary>Builds scene N; returns its controller, or null when the scene's controller is not in the build.</summary>
    public static MonoBehaviour build(int index)
    {
        string controller = index >= 0 && index < names.Length ? names[index] : null;
        Type type = controller == null ? null : find(controller);
        if (type == null)
        {
            Debug.Log("Player: scene " + index + " (" + (controller ?? "not in the code") + ") has no controller in the build");
            return null;
        }
        var filler = new Filler(shapes.TryGetValue(index, out shape sh) ? sh : new shape());
        GameObject root = filler.create(controller);
        MonoBehaviour main = (MonoBehaviour)root.AddComponent(type);
        filler.shared[type] = main;
        if (index == 4) root.tag = "maindeviceeditor";
        if (tagged.TryGetValue(index, out var list))
            foreach (var (tag, component) in list)
            {
                GameObject go = filler.create(tag);
                go.tag = tag;
                Type ct = component == null ? null : find(component);
                if (ct != null) go.AddComponent(ct);
                else if (component != null) Debug.Log("Player: " + component + " is not in the build");
            }
        filler.fill();
        return main;
    }

    // Creates the scene's objects inactive, fills their references, then activates them as a scene load does.
    class Filler
    {
        readonly List<GameObject> created = new List<GameObject>();
        public readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
        readonly shape sh;

        public Filler(shape sh) { this.sh = sh; }

        public GameObject create(string name, bool rect = false)
        {
            GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.SetActive(false);
            created.Add(go);
            return go;
        }

        // a panel that stays closed: the filler does not activate it
        readonly GameObject closed = new GameObject("closed panel");

        public void fill()
        {
            closed.SetActive(false);
            for (int i = 0; i < created.Count; i++)
                foreach (Component c in created[i].GetComponents<Component>())
                    fillfields(c);
            foreach (GameObject go in created.ToArray()) go.SetActive(true);
        }

        void fillfields(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(UnityEngine.Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    object v = f.GetValue(c);
                    if (f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        if (v != null) continue;
                        Type et = f.FieldType.GetElementType();
                        Array a = Array.CreateInstance(et, sh.arrays.TryGetValue(f.Name, out int n) ? n : 0);
                        for (int i = 0; i < n; i++)
                            a.SetValue(et == typeof(GameObject) ? (object)create(f.Name + i, sh.rects.Contains(f.Name)) : create(f.Name + i).AddComponent(et), i);
                        f.SetValue(c, a);
                    }
                    else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && (UnityEngine.Object)v == null)
                        f.SetValue(c, make(f.FieldType, f.Name));
                }
        }

        object make(Type type, string name)
        {
            if (type == typeof(GameObject))
            {
                GameObject go = create(name, sh.rects.Contains(name));
                if (sh.parented.Contains(name)) go.transform.SetParent(create(name + " button").transform);
                if (sh.inclosedpanel.Contains(name)) go.transform.SetParent(closed.transform);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Component) || type == typeof(Transform)) return type == typeof(Transform) ? create(name).transform : null;
                if (!shared.TryGetValue(type, out Component c))
                {
                    shared[type] = c = create(type.Name).AddComponent(type);
                    if (sh.companions.TryGetValue(type.Name, out string[] extra))
                        foreach (string e in extra) shared[find(e)] = c.gameObject.AddComponent(find(e));
                }
                return c;
            }
            if (type.IsAbstract) return null;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor?.Invoke(null);
        }
    }
}
