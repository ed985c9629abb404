/*
 * Turns trees of GameObjects into one byte buffer and back. objectstobytes flattens each given
 * tree parents-first through collect, writes each object's pose and the components its landsdef
 * lists, and encodes each saved member through write as a length-prefixed value. bytestoobjects
 * pops that layout in the same order and rebuilds objects and components. It records where each
 * matched member's value sits, and decodes the values with read only after every object exists, so
 * references can point forward. members and cansave decide on both sides which fields or
 * properties take part, and types and members are matched by name, not by position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Serializer of GameObject trees: objectstobytes writes the given objects with their children
/// (the components each one's landsdef lists), bytestoobjects builds them again and returns the
/// objects it made, the root of the first tree at index 0.
/// </summary>
public class lands
{
    // First int of a buffer made by objectstobytes.
    const int landstag = 0x53444e4c;

    // The engine's own components keep their state in properties: these are saved when the type
    // has them.
    static string[] engineprops = { "mass", "drag", "angularDrag", "useGravity", "isKinematic", "constraints", "sharedMesh", "convex", "enabled" };

    /// <summary>
    /// Each object, parents before children, gives its name, parent index, active flag, local
    /// pose (and rectangle for a UI object), then, when it has a landsdef, the listed components
    /// with their saved fields, each field as name, length and value. An object marked dontsave
    /// is left out with its children.
    /// </summary>
    public static byte[] objectstobytes(List<GameObject> objs)
    {
        // all and parents are parallel lists: parents[i] is the index in all of object i's parent,
        // or -1 for a root given in objs.
        List<GameObject> all = new List<GameObject>();
        List<int> parents = new List<int>();
        foreach (GameObject o in objs)
            collect(o, -1, all, parents);
        // The tag and the object count come first so the reader can reject a buffer it did not
        // write.
        byte[] b = new byte[0];
        talsaromain.push(ref b, landstag);
        talsaromain.push(ref b, all.Count);
        for (int i = 0; i < all.Count; i++)
        {
            GameObject o = all[i];
            Transform t = o.transform;
            // Each object's entries go in a fixed order that bytestoobjects pops in the same
            // sequence; adding or moving one here needs the same change there.
            push(ref b, o.name);
            talsaromain.push(ref b, parents[i]);
            talsaromain.push(ref b, o.activeSelf ? 1 : 0);
            talsaromain.push(ref b, t.localPosition);
            talsaromain.push(ref b, t.localRotation);
            talsaromain.push(ref b, t.localScale);
            RectTransform rt = t as RectTransform;
            // The flag, 1 or 0, tells the reader whether five rectangle vectors follow; each
            // Vector2 is widened to a Vector3 with z 0.
            talsaromain.push(ref b, rt ? 1 : 0);
            if (rt)
                foreach (Vector2 v in new[] { rt.anchorMin, rt.anchorMax, rt.pivot, rt.anchoredPosition, rt.sizeDelta })
                    talsaromain.push(ref b, (Vector3)v);
            landsdef ld = o.GetComponent<landsdef>();
            // Three cases: no landsdef writes -1 and no component section; a landsdef with a null
            // list writes 0; otherwise the list length, with one entry per type.
            Type[] types = ld ? ld.componentstobesaved ?? new Type[0] : null;
            talsaromain.push(ref b, types == null ? -1 : types.Length);
            if (types == null)
                continue;
            foreach (Type ty in types)
            {
                push(ref b, ty.FullName);
                // Transform is written by name but with count -1, since its pose is already stored
                // above; a listed type the object lacks also writes -1.
                Component c = ty == typeof(Transform) ? null : o.GetComponent(ty);
                List<MemberInfo> ms = c ? members(ty) : new List<MemberInfo>();
                talsaromain.push(ref b, c ? ms.Count : -1);
                foreach (MemberInfo m in ms)
                {
                    // Each value is encoded into its own buffer first so its byte length can
                    // precede it; the reader uses that length to skip members it cannot match.
                    byte[] v = new byte[0];
                    write(ref v, m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c), valuetype(m), all);
                    push(ref b, m.Name);
                    talsaromain.push(ref b, v.Length);
                    append(ref b, v);
                }
            }
        }
        return b;
    }

    /// <summary>
    /// main is the scene editor that loads the objects (null in the device editor), for the parts
    /// that need it while they are built. A buffer that can't be read gives no objects.
    /// </summary>
    public static List<GameObject> bytestoobjects(byte[] buff, talsaromain main)
    {
        List<GameObject> made = new List<GameObject>();
        // fields are set once every component exists, so that references between them resolve
        List<(Component c, MemberInfo m, int pos)> fields = new List<(Component, MemberInfo, int)>();
        try
        {
            int pos = 0, n = 0, tag = 0;
            talsaromain.pop(ref buff, ref pos, ref tag);
            // A buffer not starting with landstag returns an empty list before any object is
            // created.
            if (tag != landstag)
                return made;
            talsaromain.pop(ref buff, ref pos, ref n);
            for (int i = 0; i < n; i++)
            {
                string name = null;
                int parent = 0, active = 0, rect = 0, ntypes = 0;
                Vector3 p = Vector3.zero, s = Vector3.zero;
                Quaternion r = Quaternion.identity;
                pop(ref buff, ref pos, ref name);
                talsaromain.pop(ref buff, ref pos, ref parent);
                talsaromain.pop(ref buff, ref pos, ref active);
                talsaromain.pop(ref buff, ref pos, ref p);
                talsaromain.pop(ref buff, ref pos, ref r);
                talsaromain.pop(ref buff, ref pos, ref s);
                talsaromain.pop(ref buff, ref pos, ref rect);
                // The rectangle flag is read before the object is made so a UI object gets its
                // RectTransform at creation.
                GameObject o = rect != 0 ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
                made.Add(o);
                // parent is always lower than i because the writer lists parents before children,
                // so made[parent] already exists; a root has -1.
                if (parent >= 0)
                    o.transform.SetParent(made[parent].transform, false);
                o.transform.localPosition = p;
                o.transform.localRotation = r;
                o.transform.localScale = s;
                if (rect != 0)
                {
                    RectTransform rt = (RectTransform)o.transform;
                    Vector3[] v = new Vector3[5];
                    for (int k = 0; k < 5; k++)
                        talsaromain.pop(ref buff, ref pos, ref v[k]);
                    rt.anchorMin = v[0];
                    rt.anchorMax = v[1];
                    rt.pivot = v[2];
                    rt.anchoredPosition = v[3];
                    rt.sizeDelta = v[4];
                }
                o.SetActive(active != 0);
                talsaromain.pop(ref buff, ref pos, ref ntypes);
                // -1 means the object had no landsdef, so none is added; 0 still adds one, with no
                // listed types.
                if (ntypes < 0)
                    continue;
                landsdef ld = o.AddComponent<landsdef>();
                List<Type> types = new List<Type>();
                for (int k = 0; k < ntypes; k++)
                {
                    string tn = null;
                    int nm = 0;
                    pop(ref buff, ref pos, ref tn);
                    talsaromain.pop(ref buff, ref pos, ref nm);
                    // An unknown type name leaves ty null: its members are still walked below but
                    // skipped by length, and the type is left out of the rebuilt landsdef list.
                    Type ty = find(tn);
                    if (ty != null)
                        types.Add(ty);
                    Component c = null;
                    // A count of -1 (Transform, or a component missing when saved) keeps c null,
                    // so nothing is added; a component already on the object is reused rather than
                    // duplicated.
                    if (ty != null && nm >= 0)
                        c = o.GetComponent(ty) ?? o.AddComponent(ty);
                    // materials are not saved: a rebuilt renderer gets a plain one, which the
                    // part colours and textures itself
                    if (c is Renderer rd && !rd.sharedMaterial)
                        rd.sharedMaterial = new Material(Shader.Find("Standard"));
                    for (int f = 0; f < nm; f++)
                    {
                        string fn = null;
                        int len = 0;
                        pop(ref buff, ref pos, ref fn);
                        talsaromain.pop(ref buff, ref pos, ref len);
                        // Members are matched by name against what members returns now, so their
                        // order does not matter and one no longer savable is skipped.
                        MemberInfo m = c ? members(ty).Find(x => x.Name == fn) : null;
                        if (m != null)
                            fields.Add((c, m, pos));
                        // pos always moves past the value, matched or not, which keeps the next
                        // member name aligned.
                        pos += len;
                    }
                }
                if (types.Count > 0)
                    ld.componentstobesaved = types.ToArray();
            }
            // Each value is decoded from its own recorded offset through a copy, now that all
            // objects exist; a field of object 0 pointing at object 3 finds made[3] here.
            foreach (var (c, m, pos0) in fields)
            {
                int fp = pos0;
                object v = read(ref buff, ref fp, valuetype(m), made);
                if (m is FieldInfo f)
                    f.SetValue(c, v);
                else
                    ((PropertyInfo)m).SetValue(c, v);
            }
            foreach (GameObject o in made)
            {
                // Each rebuilt subcustom gets the scene editor's GameObject, or null when main is
                // null.
                subcustom sc = o.GetComponent<subcustom>();
                if (sc)
                    sc.main = main ? main.gameObject : null;
            }
        }
        catch (Exception)
        {
            // Any exception discards the whole load: destroying each root removes its children
            // too, and the caller gets an empty list.
            foreach (GameObject o in made)
                if (o.transform.parent == null)
                    UnityEngine.Object.Destroy(o);
            made = new List<GameObject>();
        }
        return made;
    }

    // A string is its UTF-8 length (-1 for null) and its bytes.
    public static void push(ref byte[] b, string s)
    {
        // Example: "é" is written as length 2 and two bytes; null as -1 alone, which pop turns
        // back into null.
        talsaromain.push(ref b, s == null ? -1 : Encoding.UTF8.GetByteCount(s));
        if (s != null)
            append(ref b, Encoding.UTF8.GetBytes(s));
    }

    public static void pop(ref byte[] b, ref int pos, ref string s)
    {
        int n = 0;
        talsaromain.pop(ref b, ref pos, ref n);
        s = n < 0 ? null : Encoding.UTF8.GetString(b, pos, n);
        pos += Math.Max(n, 0);
    }

    static void append(ref byte[] b, byte[] a)
    {
        int n = b.Length;
        Array.Resize(ref b, n + a.Length);
        Array.Copy(a, 0, b, n, a.Length);
    }

    static void collect(GameObject o, int parent, List<GameObject> all, List<int> parents)
    {
        // A dontsave object is rejected before being added, so none of its descendants are
        // visited.
        if (o.GetComponent<dontsave>())
            return;
        all.Add(o);
        parents.Add(parent);
        // me is the index the children record as their parent; this depth-first order puts every
        // parent before its children.
        int me = all.Count - 1;
        for (int i = 0; i < o.transform.childCount; i++)
            collect(o.transform.GetChild(i).gameObject, me, all, parents);
    }

    static Type find(string name)
    {
        // Returns the first type with that full name in any loaded assembly, or null when none has
        // it.
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type t = a.GetType(name);
            if (t != null)
                return t;
        }
        return null;
    }

    /// <summary>
    /// What is saved of a component: a script's serialized fields (public or SerializeField, as
    /// the engine keeps them), the engine's own components the properties in engineprops; of a
    /// type that can be written.
    /// </summary>
    static List<MemberInfo> members(Type t)
    {
        List<MemberInfo> l = new List<MemberInfo>();
        // A type not derived from MonoBehaviour is saved through those engineprops names it has as
        // readable, writable properties of a savable type.
        if (!typeof(MonoBehaviour).IsAssignableFrom(t))
        {
            foreach (string n in engineprops)
            {
                PropertyInfo p = t.GetProperty(n);
                if (p != null && p.CanRead && p.CanWrite && cansave(p.PropertyType))
                    l.Add(p);
            }
            return l;
        }
        // Walks from the script type up to, not including, MonoBehaviour, taking each class's own
        // instance fields; readonly, NonSerialized, and private fields without SerializeField are
        // left out.
        for (; t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && cansave(f.FieldType))
                    l.Add(f);
        return l;
    }

    static Type valuetype(MemberInfo m)
    {
        return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
    }

    static Type elementtype(Type t)
    {
        if (t.IsArray)
            return t.GetElementType();
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            return t.GetGenericArguments()[0];
        return null;
    }

    static bool cansave(Type t)
    {
        if ((t.IsPrimitive && t != typeof(char) && t != typeof(IntPtr) && t != typeof(UIntPtr)) || t.IsEnum || t == typeof(string))
            return true;
        if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Color32) || t == typeof(Mesh))
            return true;
        if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            return true;
        Type e = elementtype(t);
        // Arrays and List<T> count one level deep only: int[] and List<Vector3> are savable,
        // int[][] and List<List<int>> are not, as their element has an element type itself.
        return e != null && elementtype(e) == null && cansave(e);
    }

    // Numbers, flags and enums are doubles; vectors, colours and rotations the engine's vector
    // types; a reference is the index of its object in the buffer (-1 outside it) and, for a
    // component, its type; a mesh its vertices, triangles and bounds; a list its count and items.
    static void write(ref byte[] b, object v, Type t, List<GameObject> all)
    {
        // Enums pass through Int64 to a double, and read brings them back with Enum.ToObject; a
        // bool is written as 1 or 0.
        if (t.IsEnum)
            talsaromain.push(ref b, (double)Convert.ToInt64(v));
        else if (t.IsPrimitive)
            talsaromain.push(ref b, Convert.ToDouble(v));
        else if (t == typeof(string))
            push(ref b, (string)v);
        else if (t == typeof(Vector2))
            talsaromain.push(ref b, (Vector3)(Vector2)v);
        else if (t == typeof(Vector3))
            talsaromain.push(ref b, (Vector3)v);
        else if (t == typeof(Quaternion))
            talsaromain.push(ref b, (Quaternion)v);
        else if (t == typeof(Color) || t == typeof(Color32))
        {
            // Color32 is first converted to a float Color, so Color32(255, 0, 0, 255) is stored as
            // 1, 0, 0, 1 in a Quaternion's x, y, z, w.
            Color c = t == typeof(Color) ? (Color)v : (Color)(Color32)v;
            talsaromain.push(ref b, new Quaternion(c.r, c.g, c.b, c.a));
        }
        else if (t == typeof(Mesh))
        {
            Mesh m = (Mesh)v;
            Vector3[] vs = m ? m.vertices : new Vector3[0];
            int[] ts = m ? m.triangles : new int[0];
            // A null mesh writes -1 but still writes an empty triangle count and zero bounds, so
            // read finds the same layout either way.
            talsaromain.push(ref b, m ? vs.Length : -1);
            foreach (Vector3 x in vs)
                talsaromain.push(ref b, x);
            talsaromain.push(ref b, ts.Length);
            foreach (int x in ts)
                talsaromain.push(ref b, x);
            talsaromain.push(ref b, m ? m.bounds.center : Vector3.zero);
            talsaromain.push(ref b, m ? m.bounds.size : Vector3.zero);
        }
        else if (elementtype(t) != null)
        {
            IList l = (IList)v;
            // -1 marks a null list or array, 0 an empty one; items follow, each written as the
            // element type.
            talsaromain.push(ref b, l == null ? -1 : l.Count);
            if (l != null)
                foreach (object x in l)
                    write(ref b, x, elementtype(t), all);
        }
        else
        {
            UnityEngine.Object o = (UnityEngine.Object)v;
            // The index is -1 for a null or destroyed reference and for an object outside the
            // saved ones, such as one not under objs or marked dontsave.
            GameObject g = o is Component c ? (c ? c.gameObject : null) : (GameObject)o;
            talsaromain.push(ref b, g ? all.IndexOf(g) : -1);
            // Only a live component adds its runtime type name, which may be a subclass of the
            // declared type; a GameObject or null reference writes an empty string.
            push(ref b, o is Component && o ? o.GetType().FullName : "");
        }
    }

    static object read(ref byte[] b, ref int pos, Type t, List<GameObject> made)
    {
        double d = 0;
        int n = 0;
        Vector3 x = Vector3.zero;
        Quaternion q = Quaternion.identity;
        string s = null;
        if (t.IsEnum || t.IsPrimitive)
        {
            talsaromain.pop(ref b, ref pos, ref d);
            // The double is converted back to the member's type: 3.0 becomes an int 3, 1.0 a bool
            // true.
            return t.IsEnum ? Enum.ToObject(t, (long)d) : Convert.ChangeType(d, t);
        }
        if (t == typeof(string))
        {
            pop(ref b, ref pos, ref s);
            return s;
        }
        if (t == typeof(Vector2) || t == typeof(Vector3))
        {
            talsaromain.pop(ref b, ref pos, ref x);
            return t == typeof(Vector2) ? (object)(Vector2)x : x;
        }
        if (t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Color32))
        {
            talsaromain.pop(ref b, ref pos, ref q);
            if (t == typeof(Quaternion))
                return q;
            // Color32 is converted back from the stored floats, so 1.0 returns as 255.
            Color c = new Color(q.x, q.y, q.z, q.w);
            return t == typeof(Color) ? (object)c : (Color32)c;
        }
        if (t == typeof(Mesh))
        {
            talsaromain.pop(ref b, ref pos, ref n);
            // Every part of the record is popped even for a null mesh (n of -1), so pos ends past
            // it either way.
            Vector3[] vs = new Vector3[Math.Max(n, 0)];
            for (int i = 0; i < vs.Length; i++)
                talsaromain.pop(ref b, ref pos, ref vs[i]);
            int nt = 0;
            talsaromain.pop(ref b, ref pos, ref nt);
            int[] ts = new int[nt];
            for (int i = 0; i < nt; i++)
                talsaromain.pop(ref b, ref pos, ref ts[i]);
            Vector3 center = Vector3.zero, size = Vector3.zero;
            talsaromain.pop(ref b, ref pos, ref center);
            talsaromain.pop(ref b, ref pos, ref size);
            if (n < 0)
                return null;
            Mesh m = new Mesh();
            m.vertices = vs;
            m.triangles = ts;
            // Normals are recomputed because they are not stored; the saved bounds then replace
            // the computed ones.
            m.RecalculateNormals();
            m.bounds = new Bounds(center, size);
            return m;
        }
        Type e = elementtype(t);
        if (e != null)
        {
            talsaromain.pop(ref b, ref pos, ref n);
            if (n < 0)
                return null;
            // An array is created at its final size and filled by index; a List<T> is created
            // empty and appended to.
            IList l = t.IsArray ? Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < n; i++)
            {
                object v = read(ref b, ref pos, e, made);
                if (t.IsArray)
                    l[i] = v;
                else
                    l.Add(v);
            }
            return l;
        }
        talsaromain.pop(ref b, ref pos, ref n);
        pop(ref b, ref pos, ref s);
        GameObject g = n >= 0 && n < made.Count ? made[n] : null;
        if (!g)
            return null;
        if (t == typeof(GameObject))
            return g;
        // A component reference resolves to the component of the saved type on that object, kept
        // only if it fits the member's type; an unknown type name gives null.
        Type ct = s.Length > 0 ? find(s) : null;
        Component r = ct != null ? g.GetComponent(ct) : null;
        return r && t.IsInstanceOfType(r) ? r : null;
    }
}
