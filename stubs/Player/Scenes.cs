// Stand-in for the engine's scenes, which are not in the repository: scene N is its controller on a new
// GameObject plus the few objects the code looks up by tag, with every null serialized reference of an
// engine object type filled as the scene's objects would be (one shared component per type, a new
// GameObject per GameObject field, an empty array for arrays), shaped where the code relies on it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Scene names by build index: 1 sign-in and 5 setup are not in the code.</summary>
    public static readonly string[] names = { "", "signin", "talsaromainmenu", "talsaromain", "talsarodeviceeditor", "setup" };

    /// <summary>The objects the code finds by tag in each scene: tag, then the component it reads there (untagged: one
    /// the code reaches through its static, as EventSystem.current).</summary>
    static readonly Dictionary<int, (string tag, string component)[]> tagged = new Dictionary<int, (string, string)[]>
    {
        [3] = new[] { ("tutoforge", "tuto"), ("render2ddiag", "UnityEngine.UI.RawImage"), ("transitionma", null) },
        [4] = new[] { ("render2ddiag", "UnityEngine.UI.RawImage"), ("MainCamera", "UnityEngine.Camera"), ("Untagged", "UnityEngine.EventSystems.EventSystem") },
    };

    /// <summary>Where a scene's code relies on the shape of its objects, by field name: the size of the arrays it
    /// indexes (each element its own object), the objects it reads a RectTransform from, and the objects whose
    /// parent (their button) it shows or hides.</summary>
    class shape
    {
        public Dictionary<string, int> arrays = new Dictionary<string, int>();
        public HashSet<string> rects = new HashSet<string>(), parented = new HashSet<string>();
        // components that sit beside another one on the same object in the scene, by the object's name (a shared
        // component's type, an own component's field, a tagged object's tag)
        public Dictionary<string, string[]> companions = new Dictionary<string, string[]>();
        // objects that sit in a closed panel until the code opens it
        public HashSet<string> inclosedpanel = new HashSet<string>();
        // objects that the scene holds inactive until the code shows them
        public HashSet<string> hidden = new HashSet<string>();
        // objects that sit that many levels below the object whose field names them (a scroll view's content)
        public Dictionary<string, int> nested = new Dictionary<string, int>();
        // fields that get a component of their own rather than the one the scene shares, and the entries
        // of those that are dropdowns
        public HashSet<string> own = new HashSet<string>();
        public Dictionary<string, string[]> options = new Dictionary<string, string[]>();
        // prefabs the code instantiates, kept in the closed panel as assets are: the inspector's rows by
        // field, each row the controls it holds (IF input field, TG toggle, IM image, DD dropdown, B button,
        // RI raw image), and the inspector's group header
        public Dictionary<string, string[]> rows = new Dictionary<string, string[]>();
        public HashSet<string> groups = new HashSet<string>();
        // what the objects of GameObject fields hold, as the code reads it: IM image, TX text, TG toggle, B button
        // with its label, IF input field with its text, DD dropdown with its caption, or a component's class
        public Dictionary<string, string> controls = new Dictionary<string, string>();
        // the scene's wiring of those controls: the handler on the object holding the field, with its argument
        public Dictionary<string, string> wired = new Dictionary<string, string>();
        // fields the scene leaves empty, for the code to set
        public HashSet<string> empty = new HashSet<string>();
        // the tag that a field's object carries in the scene
        public Dictionary<string, string> tags = new Dictionary<string, string>();
    }

    static readonly Dictionary<int, shape> shapes = new Dictionary<int, shape>
    {
        [2] = new shape { own = { "muif", "mualiasif" } },
        [4] = new shape
        {
            inclosedpanel = { "colorpicker" },
            hidden = { "msgs" },
            arrays = { ["msgs"] = 10 },
            rects = { "msgs" },
            controls = { ["msgs"] = "TX" },
            own = { "inputField", "languageselection" },
            nested = { ["content"] = 3 },
            // the languages of the interface script, in the order the editor reads the selector
            options = { ["languageselection"] = new[] { "Français", "English", "中文", "Español", "Català", "Hrvatski", "Português" } },
            // by prefabindex: vector, number, switch, name, text, geometry, colour, vignette, interface, choice, circuit
            rows = { ["editprefabs"] = new[] { "IF IF IF", "IF", "TG", "IF", "IF", "B", "IM B", "B RI", "B", "DD", "B" } },
            groups = { "groupprefab" },
        },
        [3] = new shape
        {
            arrays = { ["msgs"] = 10, ["tooloboxtransformsif"] = 12, ["tooloboxphysicsif"] = 4, ["tooloboxlabelsif"] = 1, ["objecttabs"] = 4, ["objecttabsbuttons"] = 4, ["hiders"] = 4 },
            rects = { "msgs", "panelobject", "library", "duplicatescratchblock", "deletescratchblock", "uservalinput", "userdropdown",
                "arrow", "hiders", "thebubble", "_bubble", "button1", "button2", "Run" },
            own = { "iscratcheditor", "pythoneditor", "piperadiusslider", "Run" },
            companions = { ["iscratcheditor"] = new[] { "display", "UnityEngine.UI.AltSDK2DrawingPaint" }, ["tutoforge"] = new[] { "theevents" } },
            inclosedpanel = { "colorpicker" },
            empty = { "INTER" },
            nested = { ["_bubble"] = 1, ["_text"] = 1 },
            // the unit buttons, the block editor's value and option fields, the tutorial overlay and the banners
            controls = { ["selectm"] = "TG", ["selectcm"] = "TG", ["selectmm"] = "TG", ["uservalinput"] = "IF", ["userdropdown"] = "DD",
                ["arrow"] = "IM", ["thehighlight"] = "highlightui", ["thebubble"] = "bubble", ["_bubble"] = "IM", ["_text"] = "TX", ["speaker"] = "IM",
                ["speakertext"] = "TX", ["speakergreenbutton"] = "B", ["speakerredbutton"] = "B", ["button1"] = "B", ["button2"] = "B", ["msgs"] = "TX" },
            wired = { ["selectm"] = "onm", ["selectcm"] = "oncm", ["selectmm"] = "onmm", ["userdropdown"] = "optionvaluechange",
                ["speakergreenbutton"] = "fire 1", ["button1"] = "fire 1", ["speakerredbutton"] = "fire 2", ["button2"] = "fire 2" },
            // the Run button is the one a tutorial step names as menu "play"
            tags = { ["Run"] = "playbutton" },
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
                if (ct != null) filler.add(go, ct);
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
        readonly HashSet<GameObject> hiddenobjects = new HashSet<GameObject>();

        public void fill()
        {
            closed.SetActive(false);
            for (int i = 0; i < created.Count; i++)
                foreach (Component c in created[i].GetComponents<Component>())
                    fillfields(c);
            foreach (GameObject go in created.ToArray()) go.SetActive(!hiddenobjects.Contains(go));
        }

        void fillfields(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(UnityEngine.Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || sh.empty.Contains(f.Name)) continue;
                    object v = f.GetValue(c);
                    if (f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        if (v != null) continue;
                        Type et = f.FieldType.GetElementType();
                        if (sh.rows.TryGetValue(f.Name, out string[] specs))
                        {
                            f.SetValue(c, specs.Select(row).ToArray());
                            continue;
                        }
                        Array a = Array.CreateInstance(et, sh.arrays.TryGetValue(f.Name, out int n) ? n : 0);
                        for (int i = 0; i < n; i++)
                        {
                            GameObject go = create(f.Name + i, sh.rects.Contains(f.Name));
                            a.SetValue(et == typeof(GameObject) ? (object)put(go, f.Name) : go.AddComponent(et), i);
                            if (sh.hidden.Contains(f.Name)) hiddenobjects.Add(go);
                        }
                        f.SetValue(c, a);
                    }
                    else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && (UnityEngine.Object)v == null)
                    {
                        f.SetValue(c, sh.own.Contains(f.Name) ? own(f) : make(f.FieldType, f.Name));
                        if (sh.wired.TryGetValue(f.Name, out string handler)) wire(c, (GameObject)f.GetValue(c), handler);
                        if (sh.tags.TryGetValue(f.Name, out string tag)) ((Component)f.GetValue(c)).gameObject.tag = tag;
                        if (sh.nested.TryGetValue(f.Name, out int depth))
                        {
                            Transform up = c.transform;
                            for (int i = 1; i < depth; i++)
                            {
                                Transform holder = create(f.Name + " holder").transform;
                                holder.SetParent(up);
                                up = holder;
                            }
                            ((GameObject)f.GetValue(c)).transform.SetParent(up);
                        }
                    }
                }
        }

        // A component with those that sit beside it; the first of each type is the one the scene shares.
        public Component add(GameObject go, Type type)
        {
            Component c = go.AddComponent(type);
            if (sh.companions.TryGetValue(go.name, out string[] extra))
                foreach (string e in extra) shared.TryAdd(find(e), go.AddComponent(find(e)));
            return c;
        }

        GameObject put(GameObject go, string name)
        {
            if (sh.controls.TryGetValue(name, out string spec))
                foreach (string k in spec.Split(' '))
                    switch (k)
                    {
                        case "IM": go.AddComponent<Image>(); break;
                        case "TX": go.AddComponent<Text>(); break;
                        case "TG": go.AddComponent<Toggle>(); break;
                        case "B": go.AddComponent<Button>(); part<Text>(go, "label"); break;
                        case "IF": go.AddComponent<InputField>().textComponent = part<Text>(go, "text"); break;
                        case "DD": go.AddComponent<Dropdown>().captionText = part<Text>(go, "caption"); break;
                        default: go.AddComponent(find(k)); break;
                    }
            return go;
        }

        // "method" or "method argument", on the component beside owner that has it
        static void wire(Component owner, GameObject go, string handler)
        {
            string[] h = handler.Split(' ');
            Component target = owner.GetComponents<Component>().First(x => x.GetType().GetMethod(h[0]) != null);
            MethodInfo method = target.GetType().GetMethod(h[0]);
            object[] args = h.Length > 1 ? new object[] { int.Parse(h[1]) } : null;
            UnityEngine.Events.UnityAction call = () => method.Invoke(target, args);
            Button b = go.GetComponent<Button>();
            Toggle t = go.GetComponent<Toggle>();
            if (b) b.onClick.AddListener(call);
            else if (t) t.onValueChanged.AddListener(_ => call());
            else go.GetComponent<Dropdown>().onValueChanged.AddListener(_ => call());
        }

        Component own(FieldInfo f)
        {
            Component c = add(create(f.Name, sh.rects.Contains(f.Name)), f.FieldType);
            if (sh.options.TryGetValue(f.Name, out string[] texts)) ((Dropdown)c).AddOptions(texts.ToList());
            return c;
        }

        // An inspector row: its title, then each control on a child of its own, those that edit a value
        // marked with their axis (subprop.id) for the change handlers.
        GameObject row(string spec)
        {
            GameObject go = new GameObject("row", typeof(RectTransform));
            go.transform.SetParent(closed.transform);
            uiprop ui = go.AddComponent<uiprop>();
            ui.title = part<Text>(go, "title");
            string[] kinds = spec.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            T[] controls<T>(string kind) where T : Component =>
                kinds.Select((k, i) => k == kind ? part<T>(go, kind + i) : null).Where(t => t != null).ToArray();
            ui.IFs = controls<InputField>("IF");
            foreach (InputField f in ui.IFs) f.textComponent = part<Text>(f.gameObject, "text");
            ui.TGs = controls<Toggle>("TG");
            ui.IMs = controls<Image>("IM");
            ui.DDs = controls<Dropdown>("DD");
            controls<Button>("B");
            controls<RawImage>("RI");
            foreach (Component c in ui.IFs.Concat<Component>(ui.TGs).Concat(ui.IMs).Concat(ui.DDs))
                c.gameObject.AddComponent<subprop>().id = Math.Max(0, Array.IndexOf(ui.IFs, c));
            return go;
        }

        static T part<T>(GameObject row, string name) where T : Component
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(row.transform, false);
            return go.AddComponent<T>();
        }

        object make(Type type, string name)
        {
            if (type == typeof(GameObject) && sh.groups.Contains(name))
            {
                GameObject go = new GameObject(name, typeof(RectTransform));
                go.transform.SetParent(closed.transform);
                inspectorgroup g = go.AddComponent<inspectorgroup>();
                g.openclose = part<Button>(go, "openclose");
                g.title = part<Text>(go, "title");
                return go;
            }
            if (type == typeof(GameObject))
            {
                GameObject go = put(create(name, sh.rects.Contains(name)), name);
                if (sh.parented.Contains(name)) go.transform.SetParent(create(name + " button").transform);
                if (sh.inclosedpanel.Contains(name)) go.transform.SetParent(closed.transform);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Component) || type == typeof(Transform)) return type == typeof(Transform) ? create(name).transform : null;
                if (!shared.TryGetValue(type, out Component c))
                    shared[type] = c = add(create(type.Name), type);
                return c;
            }
            if (type.IsAbstract) return null;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor?.Invoke(null);
        }
    }
}
