// Stand-in for the Unity engine: Mesh, with its vertex attributes, sub-meshes, bounds and normal recalculation.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public struct BoneWeight
    {
        public float weight0 { get; set; }
        public float weight1 { get; set; }
        public float weight2 { get; set; }
        public float weight3 { get; set; }
        public int boneIndex0 { get; set; }
        public int boneIndex1 { get; set; }
        public int boneIndex2 { get; set; }
        public int boneIndex3 { get; set; }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    /// <summary>Geometry kept in arrays; the getters return copies, as the engine's do.</summary>
    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector4[] tangs = new Vector4[0];
        Color[] cols = new Color[0];
        Vector2[][] uvs = new Vector2[8][];
        BoneWeight[] bones = new BoneWeight[0];
        Matrix4x4[] binds = new Matrix4x4[0];
        List<(int[] indices, MeshTopology topology)> subs = new List<(int[], MeshTopology)>();
        int ownid;

        public Mesh() { ownid = instanceid; for (int i = 0; i < 8; i++) uvs[i] = new Vector2[0]; }

        // Object.Instantiate copies memberwise and then sets the name: the copy takes its own sub-mesh list here.
        public override string name { get => base.name; set { if (ownid != instanceid) { ownid = instanceid; subs = subs.ToList(); uvs = (Vector2[][])uvs.Clone(); } base.name = value; } }

        public IndexFormat indexFormat { get; set; } = IndexFormat.UInt16;
        public bool isReadable => true;
        public int vertexCount => verts.Length;
        public Bounds bounds { get; set; }
        public int blendShapeCount => 0;
        public int vertexBufferCount => 1;

        public int subMeshCount
        {
            get => subs.Count;
            set
            {
                if (value < 0) throw new ArgumentException("subMeshCount cannot be negative");
                while (subs.Count > value) subs.RemoveAt(subs.Count - 1);
                while (subs.Count < value) subs.Add((new int[0], MeshTopology.Triangles));
            }
        }

        bool sized(Array a, string what)
        {
            if (a == null || a.Length == 0 || a.Length == verts.Length) return true;
            Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
            return false;
        }

        static T[] copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

        public Vector3[] vertices
        {
            get => copy(verts);
            set
            {
                value = copy(value);
                int most = subs.SelectMany(s => s.indices).DefaultIfEmpty(-1).Max();
                if (most >= value.Length)
                {
                    Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                    return;
                }
                if (value.Length != verts.Length)
                {
                    // the other attributes follow the new vertex count
                    norms = resize(norms, value.Length); tangs = resize(tangs, value.Length); cols = resize(cols, value.Length);
                    for (int i = 0; i < uvs.Length; i++) uvs[i] = resize(uvs[i], value.Length);
                    bones = resize(bones, value.Length);
                }
                verts = value;
            }
        }

        static T[] resize<T>(T[] a, int n) { if (a.Length == 0) return a; var r = new T[n]; Array.Copy(a, r, Math.Min(n, a.Length)); return r; }

        public Vector3[] normals { get => copy(norms); set { if (sized(value, "normals")) norms = copy(value); } }
        public Vector4[] tangents { get => copy(tangs); set { if (sized(value, "tangents")) tangs = copy(value); } }
        public Color[] colors { get => copy(cols); set { if (sized(value, "colors")) cols = copy(value); } }
        public Color32[] colors32 { get => cols.Select(c => (Color32)c).ToArray(); set { if (sized(value, "colors32")) cols = (value ?? new Color32[0]).Select(c => (Color)c).ToArray(); } }
        public Vector2[] uv { get => getuv(0); set => setuv(0, value); }
        public Vector2[] uv2 { get => getuv(1); set => setuv(1, value); }
        public Vector2[] uv3 { get => getuv(2); set => setuv(2, value); }
        public Vector2[] uv4 { get => getuv(3); set => setuv(3, value); }
        public Vector2[] uv5 { get => getuv(4); set => setuv(4, value); }
        public Vector2[] uv6 { get => getuv(5); set => setuv(5, value); }
        public Vector2[] uv7 { get => getuv(6); set => setuv(6, value); }
        public Vector2[] uv8 { get => getuv(7); set => setuv(7, value); }
        public BoneWeight[] boneWeights { get => copy(bones); set { if (sized(value, "boneWeights")) bones = copy(value); } }
        public Matrix4x4[] bindposes { get => copy(binds); set => binds = copy(value); }

        Vector2[] getuv(int channel) => copy(uvs[channel]);
        void setuv(int channel, Vector2[] value) { if (sized(value, "uv")) uvs[channel] = copy(value); }

        // All the sub-meshes' triangles one after the other; setting them makes a single sub-mesh.
        public int[] triangles
        {
            get => subs.Where(s => s.topology == MeshTopology.Triangles).SelectMany(s => s.indices).ToArray();
            set => SetTriangles(value, 0, true, 0, true);
        }

        public void SetVertices(Vector3[] inVertices) => vertices = inVertices;
        public void SetVertices(List<Vector3> inVertices) => vertices = inVertices?.ToArray();
        public void SetVertices(List<Vector3> inVertices, int start, int length) => vertices = inVertices.Skip(start).Take(length).ToArray();
        public void GetVertices(List<Vector3> vertices) { vertices.Clear(); vertices.AddRange(verts); }
        public void SetNormals(Vector3[] inNormals) => normals = inNormals;
        public void SetNormals(List<Vector3> inNormals) => normals = inNormals?.ToArray();
        public void GetNormals(List<Vector3> normals) { normals.Clear(); normals.AddRange(norms); }
        public void SetTangents(Vector4[] inTangents) => tangents = inTangents;
        public void SetTangents(List<Vector4> inTangents) => tangents = inTangents?.ToArray();
        public void GetTangents(List<Vector4> tangents) { tangents.Clear(); tangents.AddRange(tangs); }
        public void SetColors(Color[] inColors) => colors = inColors;
        public void SetColors(List<Color> inColors) => colors = inColors?.ToArray();
        public void SetColors(List<Color32> inColors) => colors32 = inColors?.ToArray();
        public void GetColors(List<Color> colors) { colors.Clear(); colors.AddRange(cols); }
        public void SetUVs(int channel, Vector2[] uvs) => setuv(channel, uvs);
        public void SetUVs(int channel, List<Vector2> uvs) => setuv(channel, uvs?.ToArray());
        public void SetUVs(int channel, List<Vector3> uvs) => setuv(channel, uvs?.Select(v => (Vector2)v).ToArray());
        public void SetUVs(int channel, List<Vector4> uvs) => setuv(channel, uvs?.Select(v => (Vector2)v).ToArray());
        public void GetUVs(int channel, List<Vector2> uvs) { uvs.Clear(); uvs.AddRange(this.uvs[channel]); }

        void checksub(int submesh)
        {
            if (submesh < 0 || submesh >= subs.Count) throw new IndexOutOfRangeException("Failed getting triangles. Submesh index is out of bounds.");
        }

        public int[] GetTriangles(int submesh) { checksub(submesh); return subs[submesh].topology == MeshTopology.Triangles ? copy(subs[submesh].indices) : new int[0]; }
        public int[] GetTriangles(int submesh, bool applyBaseVertex) => GetTriangles(submesh);
        public void GetTriangles(List<int> triangles, int submesh) { triangles.Clear(); triangles.AddRange(GetTriangles(submesh)); }
        public int[] GetIndices(int submesh) { checksub(submesh); return copy(subs[submesh].indices); }
        public int[] GetIndices(int submesh, bool applyBaseVertex) => GetIndices(submesh);
        public void GetIndices(List<int> indices, int submesh) { indices.Clear(); indices.AddRange(GetIndices(submesh)); }
        public MeshTopology GetTopology(int submesh) { checksub(submesh); return subs[submesh].topology; }
        public uint GetIndexCount(int submesh) { checksub(submesh); return (uint)subs[submesh].indices.Length; }
        public uint GetIndexStart(int submesh) { checksub(submesh); return (uint)subs.Take(submesh).Sum(s => s.indices.Length); }
        public uint GetBaseVertex(int submesh) => 0;

        public void SetTriangles(int[] triangles, int submesh) => SetTriangles(triangles, submesh, true, 0);
        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds) => SetTriangles(triangles, submesh, calculateBounds, 0);
        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds, int baseVertex) => SetTriangles(triangles, submesh, calculateBounds, baseVertex, false);
        public void SetTriangles(List<int> triangles, int submesh) => SetTriangles(triangles?.ToArray(), submesh, true, 0);
        public void SetTriangles(List<int> triangles, int submesh, bool calculateBounds) => SetTriangles(triangles?.ToArray(), submesh, calculateBounds, 0);
        public void SetTriangles(List<int> triangles, int submesh, bool calculateBounds, int baseVertex) => SetTriangles(triangles?.ToArray(), submesh, calculateBounds, baseVertex);

        void SetTriangles(int[] tris, int submesh, bool calculateBounds, int baseVertex, bool whole)
        {
            tris = copy(tris);
            if (tris.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return; }
            SetIndices(tris, MeshTopology.Triangles, submesh, calculateBounds, baseVertex, whole);
        }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh) => SetIndices(indices, topology, submesh, true, 0);
        public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds) => SetIndices(indices, topology, submesh, calculateBounds, 0);
        public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds, int baseVertex) => SetIndices(indices, topology, submesh, calculateBounds, baseVertex, false);
        public void SetIndices(List<int> indices, MeshTopology topology, int submesh, bool calculateBounds = true, int baseVertex = 0) => SetIndices(indices?.ToArray(), topology, submesh, calculateBounds, baseVertex);

        void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds, int baseVertex, bool whole)
        {
            indices = copy(indices);
            if (!whole && (submesh < 0 || submesh >= subs.Count)) { Debug.LogError("Failed setting triangles. Submesh index is out of bounds."); return; }
            if (baseVertex != 0) indices = indices.Select(i => i + baseVertex).ToArray();
            if (indices.Any(i => i < 0 || i >= verts.Length)) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + indices.Length + ", VertexCount: " + verts.Length); return; }
            if (whole) { subs.Clear(); subs.Add((indices, topology)); }
            else subs[submesh] = (indices, topology);
            if (calculateBounds) RecalculateBounds();
        }

        public void Clear() => Clear(true);
        public void Clear(bool keepVertexLayout)
        {
            verts = new Vector3[0]; norms = new Vector3[0]; tangs = new Vector4[0]; cols = new Color[0]; bones = new BoneWeight[0];
            uvs = new Vector2[8][];
            for (int i = 0; i < 8; i++) uvs[i] = new Vector2[0];
            for (int i = 0; i < subs.Count; i++) subs[i] = (new int[0], subs[i].topology);
            bounds = default;
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = default; return; }
            Vector3 min = verts[0], max = verts[0];
            foreach (Vector3 v in verts) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            bounds = b;
        }

        // Each vertex takes the sum of its triangles' area-weighted normals, normalized; shared positions are not merged.
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[verts.Length];
            foreach (var s in subs)
            {
                if (s.topology != MeshTopology.Triangles) continue;
                for (int i = 0; i + 2 < s.indices.Length; i += 3)
                {
                    int a = s.indices[i], b = s.indices[i + 1], c = s.indices[i + 2];
                    Vector3 f = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
                    n[a] += f; n[b] += f; n[c] += f;
                }
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }

        public void RecalculateTangents()
        {
            Vector4[] t = new Vector4[verts.Length];
            for (int i = 0; i < t.Length; i++)
            {
                Vector3 nrm = i < norms.Length ? norms[i] : Vector3.up;
                Vector3 tan = Vector3.Cross(nrm, Math.Abs(nrm.y) < 0.99f ? Vector3.up : Vector3.forward).normalized;
                t[i] = new Vector4(tan.x, tan.y, tan.z, -1f);
            }
            tangs = t;
        }

        public void RecalculateUVDistributionMetrics(float uvAreaThreshold = 1e-9f) { }
        public float GetUVDistributionMetric(int uvSetIndex) => 1f;
        public void MarkDynamic() { }
        public void MarkModified() { }
        public void Optimize() { }
        public void OptimizeIndexBuffers() { }
        public void OptimizeReorderVertexBuffer() { }
        public void UploadMeshData(bool markNoLongerReadable) { }

        public void CombineMeshes(CombineInstance[] combine) => CombineMeshes(combine, true, true, false);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) => CombineMeshes(combine, mergeSubMeshes, true, false);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) => CombineMeshes(combine, mergeSubMeshes, useMatrices, false);

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices, bool hasLightmapData)
        {
            var v = new List<Vector3>(); var n = new List<Vector3>(); var u = new List<Vector2>(); var c = new List<Color>();
            var parts = new List<int[]>();
            bool hasn = combine.All(ci => ci.mesh != null && ci.mesh.norms.Length == ci.mesh.verts.Length);
            bool hasu = combine.All(ci => ci.mesh != null && ci.mesh.uvs[0].Length == ci.mesh.verts.Length);
            bool hasc = combine.All(ci => ci.mesh != null && ci.mesh.cols.Length == ci.mesh.verts.Length);
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int b = v.Count;
                Matrix4x4 m = useMatrices ? ci.transform : Matrix4x4.identity;
                v.AddRange(ci.mesh.verts.Select(p => m.MultiplyPoint3x4(p)));
                if (hasn) n.AddRange(ci.mesh.norms.Select(p => m.MultiplyVector(p).normalized));
                if (hasu) u.AddRange(ci.mesh.uvs[0]);
                if (hasc) c.AddRange(ci.mesh.cols);
                if (ci.subMeshIndex < ci.mesh.subs.Count) parts.Add(ci.mesh.subs[ci.subMeshIndex].indices.Select(i => i + b).ToArray());
            }
            Clear();
            subs.Clear();
            verts = v.ToArray();
            if (hasn) norms = n.ToArray();
            if (hasu) uvs[0] = u.ToArray();
            if (hasc) cols = c.ToArray();
            if (mergeSubMeshes) subs.Add((parts.SelectMany(p => p).ToArray(), MeshTopology.Triangles));
            else foreach (int[] p in parts) subs.Add((p, MeshTopology.Triangles));
            RecalculateBounds();
        }

        /// <summary>Stand-in: the geometry of the engine's built-in primitives (cube 1, sphere diameter 1, capsule and cylinder 2 high and 1 wide, plane 10x10 facing up, quad 1x1 facing -z), for GameObject.CreatePrimitive.</summary>
        internal static Mesh primitive(PrimitiveType type)
        {
            var v = new List<Vector3>(); var n = new List<Vector3>(); var uv = new List<Vector2>(); var t = new List<int>();
            // a grid of (cols+1)x(rows+1) vertices from a surface function giving position and normal
            void grid(int cols, int rows, Func<float, float, (Vector3 p, Vector3 n)> f)
            {
                int b = v.Count;
                for (int j = 0; j <= rows; j++)
                    for (int i = 0; i <= cols; i++)
                    {
                        var (pp, nn) = f((float)i / cols, (float)j / rows);
                        v.Add(pp); n.Add(nn); uv.Add(new Vector2((float)i / cols, (float)j / rows));
                    }
                for (int j = 0; j < rows; j++)
                    for (int i = 0; i < cols; i++)
                    {
                        int a = b + j * (cols + 1) + i, c = a + cols + 1;
                        tri(a, c, c + 1); tri(a, c + 1, a + 1);
                    }
            }
            // a triangle wound clockwise as seen from outside (the side its vertex normals point to)
            void tri(int a, int b, int c)
            {
                Vector3 f = Vector3.Cross(v[b] - v[a], v[c] - v[a]);
                if (f.sqrMagnitude < 1e-12f) return;
                if (Vector3.Dot(f, n[a] + n[b] + n[c]) < 0) { int k = b; b = c; c = k; }
                t.Add(a); t.Add(b); t.Add(c);
            }
            void face(Vector3 normal, Vector3 right, Vector3 up, float size, int cells)
            {
                grid(cells, cells, (x, y) => (normal * (size / 2) + right * ((x - 0.5f) * size) + up * ((y - 0.5f) * size), normal));
            }
            const float pi = (float)Math.PI;
            Vector3 round(float lat, float lon) => new Vector3((float)(Math.Cos(lat) * Math.Cos(lon)), (float)Math.Sin(lat), (float)(Math.Cos(lat) * Math.Sin(lon)));
            switch (type)
            {
                case PrimitiveType.Cube:
                    face(Vector3.forward, Vector3.left, Vector3.up, 1, 1); face(Vector3.back, Vector3.right, Vector3.up, 1, 1);
                    face(Vector3.right, Vector3.forward, Vector3.up, 1, 1); face(Vector3.left, Vector3.back, Vector3.up, 1, 1);
                    face(Vector3.up, Vector3.right, Vector3.forward, 1, 1); face(Vector3.down, Vector3.right, Vector3.back, 1, 1);
                    break;
                case PrimitiveType.Quad: grid(1, 1, (x, y) => (new Vector3(x - 0.5f, y - 0.5f, 0), Vector3.back)); break;
                case PrimitiveType.Plane: grid(10, 10, (x, y) => (new Vector3(5 - x * 10, 0, 5 - y * 10), Vector3.up)); break;
                case PrimitiveType.Sphere: grid(24, 16, (x, y) => { Vector3 d = round((y - 0.5f) * pi, x * 2 * pi); return (d * 0.5f, d); }); break;
                case PrimitiveType.Capsule:
                    grid(24, 8, (x, y) => { Vector3 d = round(y * pi / 2, x * 2 * pi); return (d * 0.5f + Vector3.up * 0.5f, d); });
                    grid(24, 1, (x, y) => { Vector3 d = round(0, x * 2 * pi); return (d * 0.5f + Vector3.up * (y - 0.5f), d); });
                    grid(24, 8, (x, y) => { Vector3 d = round((y - 1) * pi / 2, x * 2 * pi); return (d * 0.5f + Vector3.down * 0.5f, d); });
                    break;
                case PrimitiveType.Cylinder:
                    grid(24, 1, (x, y) => { Vector3 d = round(0, x * 2 * pi); return (d * 0.5f + Vector3.up * (y * 2 - 1), d); });
                    foreach (float side in new[] { 1f, -1f })
                    {
                        int c = v.Count;
                        v.Add(new Vector3(0, side, 0)); n.Add(Vector3.up * side); uv.Add(new Vector2(0.5f, 0.5f));
                        for (int i = 0; i <= 24; i++) { Vector3 d = round(0, i * 2 * pi / 24); v.Add(d * 0.5f + Vector3.up * side); n.Add(Vector3.up * side); uv.Add(new Vector2(d.x / 2 + 0.5f, d.z / 2 + 0.5f)); }
                        for (int i = 0; i < 24; i++) tri(c, c + 1 + i, c + 2 + i);
                    }
                    break;
            }
            Mesh m = new Mesh { name = type.ToString() };
            m.vertices = v.ToArray(); m.normals = n.ToArray(); m.uv = uv.ToArray(); m.triangles = t.ToArray();
            return m;
        }

        public SubMeshDescriptor GetSubMesh(int index)
        {
            checksub(index);
            int[] ind = subs[index].indices;
            var d = new SubMeshDescriptor((int)GetIndexStart(index), ind.Length, subs[index].topology);
            if (ind.Length > 0)
            {
                d.firstVertex = ind.Min(); d.vertexCount = ind.Max() - d.firstVertex + 1;
                Bounds b = new Bounds(verts[ind[0]], Vector3.zero);
                foreach (int i in ind) b.Encapsulate(verts[i]);
                d.bounds = b;
            }
            return d;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16 = 0, UInt32 = 1 }

    public struct SubMeshDescriptor
    {
        public SubMeshDescriptor(int indexStart, int indexCount, MeshTopology topology = MeshTopology.Triangles)
        {
            this.indexStart = indexStart; this.indexCount = indexCount; this.topology = topology;
            baseVertex = 0; firstVertex = 0; vertexCount = 0; bounds = default;
        }
        public Bounds bounds { get; set; }
        public MeshTopology topology { get; set; }
        public int indexStart { get; set; }
        public int indexCount { get; set; }
        public int baseVertex { get; set; }
        public int firstVertex { get; set; }
        public int vertexCount { get; set; }
    }
}
