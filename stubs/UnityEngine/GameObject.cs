// Stand-in for the Unity engine: GameObject, its components, tags, activation and the finds by name and tag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeself = true;
        string tagname = "Untagged";
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            tr = rect ? new RectTransform() : new Transform();
            tr.attach(this);
            EngineLoop.gameobjects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public int layer { get; set; }
        public bool isStatic { get; set; }
        /// <summary>
        /// Always the active scene, unlike Unity, where each object reports the scene it belongs
        /// to.
        /// </summary>
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

        public string tag
        {
            get => tagname;
            // Any other string is stored as given, while Unity throws when the tag is not defined
            // in its tag list.
            set => tagname = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        public bool CompareTag(string tag) => tagname == tag;

        public bool activeSelf => activeself;
        public bool activeInHierarchy => activeself && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (activeself == value) return;
            bool was = activeInHierarchy;
            activeself = value;
            if (was != activeInHierarchy) tr.hierarchychanged(was);
        }

        // Runs Awake/OnEnable for the hierarchy once it is newly active.
        internal void activate(bool fresh)
        {
            if (activeInHierarchy) tr.hierarchychanged(false);
        }

        internal void replacetransform(Transform n)
        {
            Transform old = tr;
            components[components.IndexOf(old)] = n;
            tr = n;
            old.copyto(n);
            old.destroyed = true;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(RectTransform).IsAssignableFrom(componentType))
            {
                if (tr is RectTransform) return tr;
                RectTransform rt = new RectTransform();
                rt.attach(this, false);
                replacetransform(rt);
                return rt;
            }
            // as the engine refuses a second component of a kind that allows one only
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null) return null;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.attach(this);
            if (activeInHierarchy) EngineLoop.awake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !IsNull(c) && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !IsNull(c) && c.GetType().Name == type);
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component[] GetComponents(Type type) => components.Where(c => !IsNull(c) && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => children(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => children(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        /// <summary>
        /// includeInactive is ignored and parents() checks no activity, so every overload here also
        /// searches inactive objects, whereas Unity skips them unless includeInactive is true;
        /// GetComponentsInParent below does the same.
        /// </summary>
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type) => parents().Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => parents().SelectMany(g => g.GetComponents(typeof(T))).Cast<T>().ToArray();

        // this object and its descendants, depth first; inactive ones only when asked
        internal IEnumerable<GameObject> children(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in tr.children.ToArray())
                foreach (GameObject g in c.gameObject.children(includeInactive)) yield return g;
        }

        IEnumerable<GameObject> parents()
        {
            for (Transform t = tr; t != null; t = t.parent) yield return t.gameObject;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || IsNull(c)) continue;
                MethodInfo m = EngineLoop.findmethod(c.GetType(), methodName);
                if (m == null) continue;
                found = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                EngineLoop.call(c, m, args);
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            // The options argument is ignored and a broadcast nobody receives logs nothing, unlike
            // Unity, which logs an error under RequireReceiver; SendMessageUpwards below behaves
            // the same way.
            foreach (GameObject g in children(false)) g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (GameObject g in parents()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        // Finds an active object by name, or by a path such as "a/b/c" ("/a/b" from a root).
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject go in EngineLoop.gameobjects.ToArray())
                {
                    if (IsNull(go) || go.name != parts[0] || (rooted && go.tr.parent != null)) continue;
                    Transform t = go.tr.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return EngineLoop.gameobjects.FirstOrDefault(g => !IsNull(g) && g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws;
        /// FindGameObjectsWithTag gives an empty array for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => EngineLoop.gameobjects.FirstOrDefault(g => !IsNull(g) && g.activeInHierarchy && g.tagname == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.gameobjects.Where(g => !IsNull(g) && g.activeInHierarchy && g.tagname == tag).ToArray();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // The mesh is a fresh Mesh with only its name set, and no material is assigned, unlike
            // Unity's built-in primitive mesh and default material.
            go.AddComponent<MeshFilter>().mesh = new Mesh { name = type.ToString() };
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule: go.AddComponent<CapsuleCollider>(); break;
                // Cylinder, Plane and Quad also land here and get a BoxCollider, while Unity gives
                // the cylinder a CapsuleCollider and the plane and quad a MeshCollider.
                default: go.AddComponent<BoxCollider>(); break;
            }
            return go;
        }

        internal override void ondestroyed()
        {
            base.ondestroyed();
            EngineLoop.gameobjects.Remove(this);
        }
    }
}
