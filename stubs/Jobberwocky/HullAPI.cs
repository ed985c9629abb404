// Stand-in for the third-party Jobberwocky geometry algorithms asset: the 3-D convex hull, computed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jobberwocky.GeometryAlgorithms.Source.Parameters
{
    /// <summary>The input of a 3-D hull: the points to wrap.</summary>
    public class Hull3DParameters
    {
        public Vector3[] Points { get; set; }
    }
}

namespace Jobberwocky.GeometryAlgorithms.Source.API
{
    using Jobberwocky.GeometryAlgorithms.Source.Parameters;

    /// <summary>
    /// Builds the convex hull of a point cloud as a mesh, by adding the points one at a time to a
    /// starting tetrahedron: each point outside the hull removes the faces it sees and is joined to
    /// the edges around them. Faces wind clockwise seen from outside, as the engine draws front faces.
    /// Fewer than four points, or points that are all on one plane, have no hull: ArgumentException.
    /// </summary>
    public class HullAPI
    {
        struct vec
        {
            public double x, y, z;
            public vec(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
            public static vec operator -(vec a, vec b) => new vec(a.x - b.x, a.y - b.y, a.z - b.z);
            public static double dot(vec a, vec b) => a.x * b.x + a.y * b.y + a.z * b.z;
            public static vec cross(vec a, vec b) => new vec(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
            public double length => Math.Sqrt(dot(this, this));
        }

        class face
        {
            public int a, b, c;
            public vec normal;
            public double offset;
        }

        vec[] p;
        double eps;

        face makeface(int a, int b, int c)
        {
            vec n = vec.cross(p[b] - p[a], p[c] - p[a]);
            double len = n.length;
            if (len > 0) n = new vec(n.x / len, n.y / len, n.z / len);
            return new face { a = a, b = b, c = c, normal = n, offset = vec.dot(n, p[a]) };
        }

        double distance(face f, int i) => vec.dot(f.normal, p[i]) - f.offset;

        public Mesh ConvexHull3D(Hull3DParameters parameters)
        {
            if (parameters == null || parameters.Points == null) throw new ArgumentNullException(nameof(parameters));
            Vector3[] pts = parameters.Points;
            if (pts.Length < 4) throw new ArgumentException("A 3-D hull needs at least four points");

            p = new vec[pts.Length];
            double extent = 0;
            for (int i = 0; i < pts.Length; i++)
            {
                p[i] = new vec(pts[i].x, pts[i].y, pts[i].z);
                extent = Math.Max(extent, Math.Max(Math.Abs(p[i].x), Math.Max(Math.Abs(p[i].y), Math.Abs(p[i].z))));
            }
            eps = Math.Max(extent, 1e-30) * 1e-9;

            // Starting tetrahedron: the lowest x, the point farthest from it, the one farthest from
            // their line, the one farthest from their plane.
            int i0 = 0;
            for (int i = 1; i < p.Length; i++) if (p[i].x < p[i0].x) i0 = i;
            int i1 = farthest(i => (p[i] - p[i0]).length);
            int i2 = farthest(i => vec.cross(p[i1] - p[i0], p[i] - p[i0]).length);
            vec n012 = vec.cross(p[i1] - p[i0], p[i2] - p[i0]);
            int i3 = farthest(i => Math.Abs(vec.dot(n012, p[i] - p[i0])));
            if ((p[i1] - p[i0]).length <= eps || n012.length <= eps * (p[i1] - p[i0]).length
                || Math.Abs(vec.dot(n012, p[i3] - p[i0])) <= eps * n012.length)
                throw new ArgumentException("The points are all on one plane: they have no 3-D hull");

            List<face> faces = new List<face>();
            // i3 must lie behind every starting face.
            if (vec.dot(n012, p[i3] - p[i0]) > 0) { int t = i1; i1 = i2; i2 = t; }
            faces.Add(makeface(i0, i1, i2));
            faces.Add(makeface(i0, i3, i1));
            faces.Add(makeface(i1, i3, i2));
            faces.Add(makeface(i2, i3, i0));

            for (int i = 0; i < p.Length; i++)
            {
                if (i == i0 || i == i1 || i == i2 || i == i3) continue;
                List<face> visible = faces.FindAll(f => distance(f, i) > eps);
                if (visible.Count == 0) continue;

                // The horizon: edges of seen faces whose other side is not seen.
                HashSet<(int, int)> seenedges = new HashSet<(int, int)>();
                foreach (face f in visible) { seenedges.Add((f.a, f.b)); seenedges.Add((f.b, f.c)); seenedges.Add((f.c, f.a)); }
                faces.RemoveAll(f => distance(f, i) > eps);
                foreach ((int u, int v) in seenedges)
                    if (!seenedges.Contains((v, u))) faces.Add(makeface(u, v, i));
            }

            // Only the points on the hull become vertices.
            Dictionary<int, int> index = new Dictionary<int, int>();
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            foreach (face f in faces)
                foreach (int k in new[] { f.a, f.b, f.c })
                {
                    if (!index.TryGetValue(k, out int n))
                    {
                        n = vertices.Count;
                        index[k] = n;
                        vertices.Add(pts[k]);
                    }
                    triangles.Add(n);
                }

            Mesh mesh = new Mesh();
            mesh.name = "ConvexHull";
            if (vertices.Count > 65535) mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles.ToArray();
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            return mesh;
        }

        int farthest(Func<int, double> measure)
        {
            int best = 0;
            double bestd = double.MinValue;
            for (int i = 0; i < p.Length; i++)
            {
                double d = measure(i);
                if (d > bestd) { bestd = d; best = i; }
            }
            return best;
        }
    }
}
