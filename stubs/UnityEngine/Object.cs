// Stand-in for the Unity engine: Object, with the engine's null semantics, Destroy, Instantiate and the finds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public enum FindObjectsInactive { Exclude, Include }
    public enum FindObjectsSortMode { None, InstanceID }

    public class Object
    {
        static int nextid;
        internal int instanceid = ++nextid;
        internal bool destroyed;
        internal bool dontdestroyonload;
        string objname = "";

        public virtual string name { get => objname; set => objname = value; }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => instanceid;
        public override int GetHashCode() => instanceid;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.scheduledestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        /// <summary>
        /// allowDestroyingAssets is ignored here, so any object is destroyed at once, whereas Unity
        /// refuses to destroy an asset unless this argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            EngineLoop.destroynow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child's whole hierarchy is kept by marking its root, whereas Unity only warns that
            // DontDestroyOnLoad works for root GameObjects and components on them, and keeps
            // nothing.
            if (go != null) go.transform.root.gameObject.dontdestroyonload = true;
            else target.dontdestroyonload = true;
        }

        // Called when the object is destroyed; GameObject and Component add their own work.
        internal virtual void ondestroyed() { destroyed = true; }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = transformof(copy);
            if (t != null) t.SetParent(parent, worldPositionStays);
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = transformof(copy);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = transformof(copy);
            if (t != null) { t.SetParent(parent, false); t.position = position; t.rotation = rotation; }
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate<Object>(original, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Instantiate<Object>(original, position, rotation, parent);
        public static Object Instantiate(Object original, Transform parent) => Instantiate<Object>(original, parent);

        static Transform transformof(Object o) => o is GameObject g ? g.transform : (o as Component)?.transform;

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.clone(go);
            if (original is Component c)
            {
                GameObject copy = Cloner.clone(c.gameObject, out Dictionary<Object, Object> map);
                return map[c];
            }
            Object o = (Object)original.MemberwiseClone();
            o.instanceid = ++nextid;
            o.name = original.name + "(Clone)";
            return o;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static T FindFirstObjectByType<T>() where T : Object => FindObjectOfType<T>();
        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>();
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);
        public static Object FindObjectOfType(Type type, bool includeInactive) => findall(type, includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => findall(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => findall(typeof(T), includeInactive).Cast<T>().ToArray();
        /// <summary>
        /// sortMode is ignored in both overloads, so results come in the order the GameObjects and
        /// their components are held here; Unity sorts them by instance ID when InstanceID is asked
        /// for.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => FindObjectsOfType<T>();
        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object => FindObjectsOfType<T>(findObjectsInactive == FindObjectsInactive.Include);
        public static Object[] FindObjectsOfType(Type type) => findall(type, false).ToArray();
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) => findall(type, includeInactive).ToArray();

        internal static IEnumerable<Object> findall(Type type, bool includeInactive)
        {
            foreach (GameObject go in EngineLoop.gameobjects.ToArray())
            {
                if (IsNull(go) || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!IsNull(c) && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled)) yield return c;
            }
        }
    }

    // Copies a GameObject hierarchy as Instantiate does: serialized fields are copied and references
    // into the copied hierarchy are pointed at their copies.
    static class Cloner
    {
        public static GameObject clone(GameObject original) => clone(original, out _);

        public static GameObject clone(GameObject original, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance as IEqualityComparer<Object>);
            var pairs = new List<(Component, Component)>();
            GameObject copy = copytree(original, null, map, pairs);
            copy.name = original.name + "(Clone)";
            Transform ot = original.transform;
            copy.transform.localPosition = ot.position;
            copy.transform.localRotation = ot.rotation;
            copy.transform.localScale = ot.localScale;
            foreach (var (from, to) in pairs) copyfields(from, to, map);
            copy.activate(true);
            return copy;
        }

        static GameObject copytree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(original.name, original.transform is RectTransform);
            go.activeself = original.activeself;
            go.tag = original.tag;
            go.layer = original.layer;
            map[original] = go;
            Transform ot = original.transform, nt = go.transform;
            map[ot] = nt;
            if (parent != null) nt.setparentraw(parent);
            nt.localPosition = ot.localPosition;
            nt.localRotation = ot.localRotation;
            nt.localScale = ot.localScale;
            if (ot is RectTransform ort && nt is RectTransform nrt) ort.copyrect(nrt);
            foreach (Component c in original.components)
            {
                if (c is Transform || Object.IsNull(c)) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.attach(go);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in ot.children.ToArray())
                copytree(child.gameObject, nt, map, pairs);
            return go;
        }

        internal static IEnumerable<FieldInfo> serializedfields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
        }

        static void copyfields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Type t = from.GetType();
            if (from.GetType().Assembly == typeof(Object).Assembly && !(from is MonoBehaviour))
            {
                // the engine's own components keep their state in private fields: copy all of it
                for (Type b = t; b != null && b != typeof(Component) && b != typeof(Object); b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(to, remap(f.GetValue(from), map));
            }
            else
                foreach (FieldInfo f in serializedfields(t)) f.SetValue(to, remap(f.GetValue(from), map));
            if (from is Behaviour fb) ((Behaviour)to).enabledflag = fb.enabledflag;
        }

        static object remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(remap(n.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)
                && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(remap(e, map));
                return n;
            }
            // Other values are handed over as they are, so the copy shares plain class instances,
            // lists of non-Object types and dictionaries with the original, whereas Unity's
            // Instantiate gives the copy its own copies of serializable classes and lists and does
            // not copy types it cannot serialize, such as Dictionary.
            return v;
        }
    }
}
