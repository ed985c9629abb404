// Stand-in for the UniGLTF importer: hands the .glb reading on to the SharpGLTF.Core package and builds the engine objects from it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Schema2 = SharpGLTF.Schema2;
using Numerics = System.Numerics;

namespace UniGLTF
{
    /// <summary>
    /// What an import made: Root, one object per node of the default scene, under a root named after
    /// the file. Meshes come in hidden, as the importer leaves them until ShowMeshes.
    /// </summary>
    public class ImporterContext
    {
        public GameObject Root { get; internal set; }
        public List<Mesh> Meshes { get; } = new List<Mesh>();
        public List<Material> Materials { get; } = new List<Material>();
        internal readonly List<Renderer> renderers = new List<Renderer>();

        public void ShowMeshes()
        {
            foreach (Renderer r in renderers) if (r) r.enabled = true;
        }
    }

    /// <summary>
    /// Reads a glTF model (.glb or .gltf) into engine objects: a node becomes a GameObject with its
    /// local position, rotation and scale; a node's mesh becomes a MeshFilter and a MeshRenderer, one
    /// sub-mesh and one material (its base colour) per triangle primitive. glTF is right-handed and
    /// the engine left-handed, so x is mirrored: positions and normals negate x, rotations negate y
    /// and z, and triangles reverse their winding.
    /// </summary>
    public static class gltfImporter
    {
        public static ImporterContext Load(string path)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            Schema2.ModelRoot model = Schema2.ModelRoot.Load(path);

            ImporterContext context = new ImporterContext();
            context.Root = new GameObject(System.IO.Path.GetFileNameWithoutExtension(path));
            Dictionary<Schema2.Material, Material> materials = new Dictionary<Schema2.Material, Material>();
            Dictionary<Schema2.Mesh, (Mesh mesh, Material[] mats)> meshes = new Dictionary<Schema2.Mesh, (Mesh, Material[])>();

            Schema2.Scene scene = model.DefaultScene ?? model.LogicalScenes.FirstOrDefault();
            if (scene != null)
                foreach (Schema2.Node n in scene.VisualChildren)
                    addnode(context, n, context.Root.transform, materials, meshes);
            return context;
        }

        static void addnode(ImporterContext context, Schema2.Node node, Transform parent,
            Dictionary<Schema2.Material, Material> materials, Dictionary<Schema2.Mesh, (Mesh mesh, Material[] mats)> meshes)
        {
            GameObject go = new GameObject(string.IsNullOrEmpty(node.Name) ? "node" + node.LogicalIndex : node.Name);
            go.transform.SetParent(parent, false);

            Numerics.Matrix4x4.Decompose(node.LocalMatrix, out Numerics.Vector3 s, out Numerics.Quaternion r, out Numerics.Vector3 t);
            go.transform.localPosition = new Vector3(-t.X, t.Y, t.Z);
            go.transform.localRotation = new Quaternion(r.X, -r.Y, -r.Z, r.W);
            go.transform.localScale = new Vector3(s.X, s.Y, s.Z);

            if (node.Mesh != null)
            {
                if (!meshes.TryGetValue(node.Mesh, out var built))
                {
                    built = buildmesh(context, node.Mesh, materials);
                    meshes[node.Mesh] = built;
                }
                if (built.mesh != null)
                {
                    go.AddComponent<MeshFilter>().sharedMesh = built.mesh;
                    MeshRenderer mr = go.AddComponent<MeshRenderer>();
                    mr.sharedMaterials = built.mats;
                    mr.enabled = false;
                    context.renderers.Add(mr);
                }
            }

            foreach (Schema2.Node child in node.VisualChildren)
                addnode(context, child, go.transform, materials, meshes);
        }

        static (Mesh, Material[]) buildmesh(ImporterContext context, Schema2.Mesh source, Dictionary<Schema2.Material, Material> materials)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<Vector3> normals = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int[]> submeshes = new List<int[]>();
            List<Material> mats = new List<Material>();
            bool allnormals = true, alluvs = true;

            foreach (Schema2.MeshPrimitive p in source.Primitives)
            {
                if (p.DrawPrimitiveType != Schema2.PrimitiveType.TRIANGLES
                    && p.DrawPrimitiveType != Schema2.PrimitiveType.TRIANGLE_STRIP
                    && p.DrawPrimitiveType != Schema2.PrimitiveType.TRIANGLE_FAN) continue;
                Schema2.Accessor position = p.GetVertexAccessor("POSITION");
                if (position == null) continue;

                int first = vertices.Count;
                foreach (Numerics.Vector3 v in position.AsVector3Array()) vertices.Add(new Vector3(-v.X, v.Y, v.Z));
                int count = vertices.Count - first;

                Schema2.Accessor normal = p.GetVertexAccessor("NORMAL");
                if (normal != null) foreach (Numerics.Vector3 v in normal.AsVector3Array()) normals.Add(new Vector3(-v.X, v.Y, v.Z));
                else { allnormals = false; for (int i = 0; i < count; i++) normals.Add(Vector3.zero); }

                Schema2.Accessor uv = p.GetVertexAccessor("TEXCOORD_0");
                if (uv != null) foreach (Numerics.Vector2 v in uv.AsVector2Array()) uvs.Add(new Vector2(v.X, 1 - v.Y));
                else { alluvs = false; for (int i = 0; i < count; i++) uvs.Add(Vector2.zero); }

                // Mirroring x turns the winding round: each triangle is given as A, C, B.
                List<int> tris = new List<int>();
                foreach ((int A, int B, int C) in p.GetTriangleIndices())
                {
                    tris.Add(first + A); tris.Add(first + C); tris.Add(first + B);
                }
                submeshes.Add(tris.ToArray());
                mats.Add(material(context, p.Material, materials));
            }
            if (submeshes.Count == 0) return (null, null);

            Mesh mesh = new Mesh();
            mesh.name = string.IsNullOrEmpty(source.Name) ? "mesh" + source.LogicalIndex : source.Name;
            if (vertices.Count > 65535) mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
            mesh.vertices = vertices.ToArray();
            if (allnormals) mesh.normals = normals.ToArray();
            if (alluvs) mesh.uv = uvs.ToArray();
            mesh.subMeshCount = submeshes.Count;
            for (int i = 0; i < submeshes.Count; i++) mesh.SetTriangles(submeshes[i], i);
            if (!allnormals) mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            context.Meshes.Add(mesh);
            return (mesh, mats.ToArray());
        }

        // One engine material per glTF material, coloured with its base colour (white without one).
        static Material material(ImporterContext context, Schema2.Material source, Dictionary<Schema2.Material, Material> materials)
        {
            if (source != null && materials.TryGetValue(source, out Material known)) return known;
            Material m = new Material(Shader.Find("Standard"));
            m.name = source?.Name ?? "default";
            Schema2.MaterialChannel? basecolor = source?.FindChannel("BaseColor");
            if (basecolor.HasValue)
            {
                Numerics.Vector4 c = basecolor.Value.Parameter;
                m.color = new Color(c.X, c.Y, c.Z, c.W);
            }
            if (source != null) materials[source] = m;
            context.Materials.Add(m);
            return m;
        }
    }
}
