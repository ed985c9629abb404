using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mesh helpers: one sub-mesh taken out as a mesh of its own, and SetTriangles with an index
/// offset.
/// </summary>
public static class MeshExtension
{
    /// <summary>
    /// A new mesh with only the vertices that sub-mesh index uses, their attributes, and its
    /// triangles renumbered to them. An empty sub-mesh gives a mesh with no vertices.
    /// </summary>
    public static Mesh GetSubmesh(this Mesh mesh, int index)
    {
        int[] tris = mesh.GetTriangles(index);
        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;
        Vector4[] tangents = mesh.tangents;
        Color[] colors = mesh.colors;
        Vector2[] uv = mesh.uv;
        Vector2[] uv2 = mesh.uv2;

        // old vertex index -> new one, in the order of first use
        Dictionary<int, int> map = new Dictionary<int, int>();
        List<int> used = new List<int>();
        int[] newtris = new int[tris.Length];
        for (int i = 0; i < tris.Length; i++)
        {
            int n;
            if (!map.TryGetValue(tris[i], out n))
            {
                n = used.Count;
                map.Add(tris[i], n);
                used.Add(tris[i]);
            }
            newtris[i] = n;
        }

        Mesh m = new Mesh();
        m.name = mesh.name + "_" + index.ToString();
        m.indexFormat = mesh.indexFormat;
        m.vertices = pick(vertices, used);
        if (normals.Length != 0) m.normals = pick(normals, used);
        if (tangents.Length != 0) m.tangents = pick(tangents, used);
        if (colors.Length != 0) m.colors = pick(colors, used);
        if (uv.Length != 0) m.uv = pick(uv, used);
        if (uv2.Length != 0) m.uv2 = pick(uv2, used);
        m.triangles = newtris;
        return m;
    }

    static T[] pick<T>(T[] a, List<int> used)
    {
        T[] r = new T[used.Count];
        for (int i = 0; i < used.Count; i++) r[i] = a[used[i]];
        return r;
    }

    /// <summary>
    /// Sets the triangles of sub-mesh submesh; with requireRecalculateIndices, trianglesOffset is
    /// added to every index first (the indices of a mesh appended after trianglesOffset vertices).
    /// </summary>
    public static void SetTriangles(this Mesh mesh, int[] triangles, int submesh, bool requireRecalculateIndices, int trianglesOffset)
    {
        int[] tris = (int[])triangles.Clone();
        if (requireRecalculateIndices)
        {
            for (int i = 0; i < tris.Length; i++) tris[i] += trianglesOffset;
        }
        mesh.SetTriangles(tris, submesh);
    }
}
