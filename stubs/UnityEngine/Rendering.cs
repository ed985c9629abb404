// Stand-in for the Unity engine: renderers, mesh filters, lights, line and trail renderers, Graphics, Gizmos and the rendering settings. They hold their values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }
    public enum LineAlignment { View = 0, TransformZ = 1, Local = 1 }
    public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }
    public enum SkinQuality { Auto = 0, Bone1 = 1, Bones2 = 2, Bones4 = 4 }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public enum ShadowQuality { Disable = 0, HardOnly = 1, All = 2 }
    public enum ShadowResolution { Low = 0, Medium = 1, High = 2, VeryHigh = 3 }
    public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }
    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
    public enum BatteryStatus { Unknown = 0, Charging = 1, Discharging = 2, NotCharging = 3, Full = 4 }
    public enum ColorSpace { Uninitialized = -1, Gamma = 0, Linear = 1 }

    /// <summary>The renderers' base. material and materials give this renderer its own copies of shared materials on first use, as the engine does.</summary>
    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        // the copies this renderer made; only valid while owner is this renderer's id (Instantiate copies the fields)
        Material[] made = new Material[0];
        int owner;
        bool on = true;
        MaterialPropertyBlock block;

        public bool enabled { get => on; set => on = value; }
        /// <summary>
        /// Here this only means enabled and active in the hierarchy, while in Unity it is true only
        /// when some camera, scene view included, actually renders the renderer.
        /// </summary>
        public bool isVisible => on && gameObject != null && gameObject.activeInHierarchy;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
        public bool allowOcclusionWhenDynamic { get; set; } = true;
        public bool forceRenderingOff { get; set; }
        public int rendererPriority { get; set; }
        public uint renderingLayerMask { get; set; } = 1;
        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
        public Transform probeAnchor { get; set; }
        public Matrix4x4 localToWorldMatrix => transform.localToWorldMatrix;
        public Matrix4x4 worldToLocalMatrix => transform.worldToLocalMatrix;

        bool mine(int i) => owner == instanceid && i < made.Length && ReferenceEquals(made[i], mats[i]) && mats[i] != null;

        Material instance(int i)
        {
            if (i >= mats.Length || mats[i] == null) return null;
            if (mine(i)) return mats[i];
            Material copy = new Material(mats[i]);
            copy.name = mats[i].name + " (Instance)";
            Material[] m = (Material[])mats.Clone();
            m[i] = copy;
            mats = m;
            own(i, copy);
            return copy;
        }

        void own(int i, Material m)
        {
            if (owner != instanceid) { owner = instanceid; made = new Material[0]; }
            Material[] n = new Material[Math.Max(made.Length, mats.Length)];
            Array.Copy(made, n, made.Length);
            n[i] = m;
            made = n;
        }

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { Material[] m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; }
        }

        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = value == null ? new Material[0] : (Material[])value.Clone(); }

        public Material material
        {
            get => instance(0);
            set { sharedMaterial = value; own(0, value); }
        }

        public Material[] materials
        {
            get { for (int i = 0; i < mats.Length; i++) instance(i); return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); for (int i = 0; i < mats.Length; i++) own(i, mats[i]); }
        }

        public void GetMaterials(List<Material> m) { m.Clear(); m.AddRange(materials); }
        public void SetMaterials(List<Material> m) => materials = m.ToArray();
        public void GetSharedMaterials(List<Material> m) { m.Clear(); m.AddRange(mats); }
        public void SetSharedMaterials(List<Material> m) => sharedMaterials = m.ToArray();

        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = properties;
        /// <summary>
        /// The material index is ignored, so this stub keeps a single block for the whole renderer,
        /// while Unity keeps a separate block for each material slot.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex) => block = properties;
        /// <summary>
        /// Both overloads leave dest untouched in this stub, while Unity fills dest with the
        /// properties stored on the renderer.
        /// </summary>
        public void GetPropertyBlock(MaterialPropertyBlock dest) { }
        public void GetPropertyBlock(MaterialPropertyBlock dest, int materialIndex) { }
        public bool HasPropertyBlock() => block != null;

        internal virtual Bounds? meshbounds => null;

        /// <summary>
        /// The setter ignores its value here, while in Unity an assigned local box overrides the
        /// mesh's own bounds.
        /// </summary>
        public Bounds localBounds { get => meshbounds ?? new Bounds(Vector3.zero, Vector3.zero); set { } }

        // The world axis-aligned box around the mesh bounds, or a point at the transform without a mesh.
        public Bounds bounds
        {
            get
            {
                Bounds? local = meshbounds;
                if (transform == null) return default;
                if (local == null) return new Bounds(transform.position, Vector3.zero);
                return worldbox(local.Value, transform.localToWorldMatrix);
            }
            // The setter ignores its value here, while in Unity an assigned box replaces the
            // computed world bounds.
            set { }
        }

        internal static Bounds worldbox(Bounds b, Matrix4x4 m)
        {
            Vector3 c = m.MultiplyPoint3x4(b.center), e = b.extents;
            Vector3 x = m.MultiplyVector(new Vector3(e.x, 0, 0)), y = m.MultiplyVector(new Vector3(0, e.y, 0)), z = m.MultiplyVector(new Vector3(0, 0, e.z));
            Vector3 ext = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
            return new Bounds(c, ext * 2f);
        }
    }

    public class MeshRenderer : Renderer
    {
        public Mesh additionalVertexStreams { get; set; }
        public Mesh enlightenVertexStream { get; set; }
        public int subMeshStartIndex => 0;
        internal override Bounds? meshbounds { get { MeshFilter f = GetComponent<MeshFilter>(); return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : (Bounds?)null; } }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Dictionary<int, float> weights = new Dictionary<int, float>();
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public SkinQuality quality { get; set; }
        public bool updateWhenOffscreen { get; set; }
        public bool skinnedMotionVectors { get; set; } = true;
        public float GetBlendShapeWeight(int index) => weights.TryGetValue(index, out float w) ? w : 0f;
        public void SetBlendShapeWeight(int index, float value) => weights = new Dictionary<int, float>(weights) { [index] = value };
        public void BakeMesh(Mesh mesh) => BakeMesh(mesh, false);
        /// <summary>
        /// This copies the shared mesh's vertices, normals, UVs, colors and submeshes unchanged,
        /// ignoring bones, blend-shape weights and useScale, while Unity bakes the skinned,
        /// deformed pose into the mesh.
        /// </summary>
        public void BakeMesh(Mesh mesh, bool useScale)
        {
            if (mesh == null || sharedMesh == null) return;
            mesh.Clear();
            mesh.vertices = sharedMesh.vertices; mesh.normals = sharedMesh.normals; mesh.uv = sharedMesh.uv; mesh.colors = sharedMesh.colors;
            mesh.subMeshCount = sharedMesh.subMeshCount;
            for (int i = 0; i < sharedMesh.subMeshCount; i++) mesh.SetIndices(sharedMesh.GetIndices(i), sharedMesh.GetTopology(i), i);
        }
        internal override Bounds? meshbounds => sharedMesh?.bounds;
    }

    /// <summary>mesh gives this filter its own copy of the shared mesh on first use, as the engine does.</summary>
    public sealed class MeshFilter : Component
    {
        Mesh shared;
        Mesh made;
        int owner;

        public Mesh sharedMesh { get => shared; set => shared = value; }

        public Mesh mesh
        {
            get
            {
                if (owner == instanceid && ReferenceEquals(made, shared) && shared != null) return shared;
                Mesh m = shared == null ? new Mesh() : Instantiate(shared);
                if (shared != null) m.name = shared.name + " Instance";
                shared = made = m;
                owner = instanceid;
                return m;
            }
            set { shared = made = value; owner = instanceid; }
        }
    }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float bounceIntensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public float innerSpotAngle { get; set; } = 21.8f;
        public float colorTemperature { get; set; } = 6570f;
        public bool useColorTemperature { get; set; }
        public LightShadows shadows { get; set; } = LightShadows.None;
        public float shadowStrength { get; set; } = 1f;
        public float shadowBias { get; set; } = 0.05f;
        public float shadowNormalBias { get; set; } = 0.4f;
        public float shadowNearPlane { get; set; } = 0.2f;
        public LightRenderMode renderMode { get; set; }
        public int cullingMask { get; set; } = -1;
        public Texture cookie { get; set; }
        public float cookieSize { get; set; } = 10f;
        public Flare flare { get; set; }
        public Vector2 areaSize { get; set; } = Vector2.one;
        public uint renderingLayerMask { get; set; } = 1;
        /// <summary>
        /// Only type, color, intensity, range, spotAngle and shadows go back to their defaults
        /// here, while Unity's Reset reverts every light setting.
        /// </summary>
        public void Reset() { type = LightType.Point; color = Color.white; intensity = 1f; range = 10f; spotAngle = 30f; shadows = LightShadows.None; }
    }

    public sealed class Flare : Object { }

    public class LineRenderer : Renderer
    {
        // replaced, not changed in place, so that a copied line keeps its own points
        Vector3[] points = new Vector3[0];

        public int positionCount { get => points.Length; set { Vector3[] p = new Vector3[Math.Max(0, value)]; Array.Copy(points, p, Math.Min(p.Length, points.Length)); points = p; } }
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0, 1));
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public Gradient colorGradient { get; set; } = new Gradient();
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }
        public LineAlignment alignment { get; set; }
        public LineTextureMode textureMode { get; set; }
        public bool generateLightingData { get; set; }
        public float shadowBias { get; set; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            Vector3[] p = (Vector3[])points.Clone();
            p[index] = position;
            points = p;
        }
        public Vector3 GetPosition(int index) => index >= 0 && index < points.Length ? points[index] : Vector3.zero;
        public void SetPositions(Vector3[] positions) { if (positions == null) return; Vector3[] p = (Vector3[])points.Clone(); Array.Copy(positions, p, Math.Min(positions.Length, p.Length)); points = p; }
        public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, points.Length); Array.Copy(points, positions, n); return n; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetVertexCount(int count) => positionCount = count;
        /// <summary>
        /// This does nothing, so every point is kept, while Unity removes the points that lie
        /// within tolerance of the simplified line.
        /// </summary>
        public void Simplify(float tolerance) { }

        internal override Bounds? meshbounds
        {
            get
            {
                if (points.Length == 0) return null;
                Bounds b = new Bounds(points[0], Vector3.zero);
                foreach (Vector3 p in points) b.Encapsulate(p);
                return b;
            }
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0, 1));
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public Gradient colorGradient { get; set; } = new Gradient();
        public float minVertexDistance { get; set; } = 0.1f;
        public bool autodestruct { get; set; }
        public bool emitting { get; set; } = true;
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }
        public LineAlignment alignment { get; set; }
        public LineTextureMode textureMode { get; set; }
        /// <summary>
        /// The count is always zero, and Clear, GetPosition, GetPositions and AddPosition keep or
        /// return nothing here, while Unity records trail points as the object moves and
        /// AddPosition appends one.
        /// </summary>
        public int positionCount => 0;
        public void Clear() { }
        public Vector3 GetPosition(int index) => Vector3.zero;
        public int GetPositions(Vector3[] positions) => 0;
        public void AddPosition(Vector3 position) { }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0; outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    /// <summary>Evaluates by Hermite interpolation between keys with their tangents.</summary>
    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] k;
        public Keyframe[] keys { get => (Keyframe[])k.Clone(); set => k = value == null ? new Keyframe[0] : value.OrderBy(x => x.time).ToArray(); }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public AnimationCurve() : this(new Keyframe[0]) { }
        public int length => k.Length;
        public Keyframe this[int index] => k[index];
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            if (k.Any(x => x.time == key.time)) return -1;
            keys = k.Append(key).ToArray();
            return Array.FindIndex(k, x => x.time == key.time);
        }
        public void RemoveKey(int index) => k = k.Where((x, i) => i != index).ToArray();
        public int MoveKey(int index, Keyframe key) { RemoveKey(index); return AddKey(key); }

        public float Evaluate(float time)
        {
            if (k.Length == 0) return 0f;
            // Times outside the keys are always clamped to the first or last value, so preWrapMode
            // and postWrapMode have no effect here, unlike Unity, where Loop and PingPong repeat
            // the curve.
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            int i = 0;
            while (k[i + 1].time < time) i++;
            Keyframe a = k[i], b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0) return b.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return a.value;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * m0 + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * m1;
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float s = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, s, s), new Keyframe(timeEnd, valueEnd, s, s));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) => new AnimationCurve(new Keyframe(timeStart, valueStart, 0, 0), new Keyframe(timeEnd, valueEnd, 0, 0));
    }

    public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }
    public struct GradientAlphaKey { public float alpha; public float time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }
    public enum GradientMode { Blend = 0, Fixed = 1 }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
        public GradientMode mode { get; set; }
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }

        public Color Evaluate(float time)
        {
            Color c = sample(colorKeys.Select(k => (k.time, new Vector4(k.color.r, k.color.g, k.color.b, 0))).ToArray(), time);
            c.a = sample(alphaKeys.Select(k => (k.time, new Vector4(k.alpha, 0, 0, 0))).ToArray(), time).r;
            return c;
        }

        Color sample((float t, Vector4 v)[] keys, float time)
        {
            if (keys.Length == 0) return Color.white;
            keys = keys.OrderBy(k => k.t).ToArray();
            Vector4 r = keys[0].v;
            if (time > keys[0].t)
            {
                r = keys[keys.Length - 1].v;
                for (int i = 0; i + 1 < keys.Length; i++)
                    if (time <= keys[i + 1].t)
                    {
                        float d = keys[i + 1].t - keys[i].t;
                        r = mode == GradientMode.Fixed || d <= 0 ? keys[i + 1].v : Vector4.Lerp(keys[i].v, keys[i + 1].v, (time - keys[i].t) / d);
                        break;
                    }
            }
            return new Color(r.x, r.y, r.z, 1);
        }
    }

    public static class Graphics
    {
        public static RenderTexture activeColorBuffer => RenderTexture.active;

        // Copies source into dest (scaled, nearest pixel); a Texture2D source gives its pixels, a RenderTexture its own.
        public static void Blit(Texture source, RenderTexture dest)
        {
            // A null dest does nothing in this stub, while Unity then blits to the screen or the
            // current render target.
            if (dest == null) return;
            if (source is Texture2D t) dest.fill((u, v) => t.GetPixelBilinear(u, v));
            else if (source is RenderTexture r) { if (r != dest) dest.fill(r.sample); }
        }
        /// <summary>
        /// The material and pass are ignored, so the source is copied as it is, while Unity runs
        /// the material's shader over the source.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) => Blit(source, dest);
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) => Blit(source, dest);
        /// <summary>
        /// Scale and offset are ignored, so the whole source fills dest, while Unity scales and
        /// offsets the source coordinates.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Vector2 scale, Vector2 offset) => Blit(source, dest);
        /// <summary>
        /// This does nothing, while Unity draws the source through the material into the active
        /// render target.
        /// </summary>
        public static void Blit(Texture source, Material mat) { }
        public static void CopyTexture(Texture src, Texture dst)
        {
            if (src is Texture2D a && dst is Texture2D b && a.width == b.width && a.height == b.height) b.SetPixels(a.GetPixels());
            else if (dst is RenderTexture rt) Blit(src, rt);
        }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
        public static void SetRenderTarget(RenderTexture rt) => RenderTexture.active = rt;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawMesh(Mesh mesh, Vector3 position = default, Quaternion rotation = default, Vector3 scale = default) { }
        public static void DrawWireMesh(Mesh mesh, Vector3 position = default, Quaternion rotation = default, Vector3 scale = default) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
        public static void DrawGUITexture(Rect screenRect, Texture texture) { }
        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
    }

    public static class QualitySettings
    {
        static int level = 5;
        /// <summary>
        /// The six names and the starting level are fixed here, while Unity reads the level list
        /// and the current level from the project's quality settings.
        /// </summary>
        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { if (index >= 0 && index < names.Length) level = index; }
        public static void IncreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(Math.Min(level + 1, names.Length - 1));
        public static void DecreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(Math.Max(level - 1, 0));
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static int pixelLightCount { get; set; } = 4;
        public static float shadowDistance { get; set; } = 150f;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.High;
        public static int shadowCascades { get; set; } = 4;
        public static float lodBias { get; set; } = 2f;
        public static int maximumLODLevel { get; set; }
        public static int masterTextureLimit { get; set; }
        public static int globalTextureMipmapLimit { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.ForceEnable;
        public static bool softParticles { get; set; } = true;
        public static bool realtimeReflectionProbes { get; set; } = true;
        public static bool billboardsFaceCameraPosition { get; set; } = true;
        public static int particleRaycastBudget { get; set; } = 4096;
        public static int asyncUploadTimeSlice { get; set; } = 2;
        public static int asyncUploadBufferSize { get; set; } = 16;
        /// <summary>
        /// Both color spaces always report Linear, while Unity reports the color space set for the
        /// project.
        /// </summary>
        public static ColorSpace activeColorSpace => ColorSpace.Linear;
        public static ColorSpace desiredColorSpace => ColorSpace.Linear;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static AmbientMode ambientMode { get; set; } = AmbientMode.Skybox;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Color ambientSkyColor { get => ambientLight; set => ambientLight = value; }
        public static Color ambientEquatorColor { get; set; } = new Color(0.114f, 0.125f, 0.133f, 1f);
        public static Color ambientGroundColor { get; set; } = new Color(0.047f, 0.043f, 0.035f, 1f);
        public static float ambientIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
        public static float reflectionIntensity { get; set; } = 1f;
        public static int reflectionBounces { get; set; } = 1;
        public static DefaultReflectionMode defaultReflectionMode { get; set; }
        public static int defaultReflectionResolution { get; set; } = 128;
        public static float haloStrength { get; set; } = 0.5f;
        public static float flareStrength { get; set; } = 1f;
        public static float flareFadeSpeed { get; set; } = 3f;
        public static Color subtractiveShadowColor { get; set; } = new Color(0.42f, 0.478f, 0.627f, 1f);
    }

    public static class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";
        static string id;
        /// <summary>
        /// A new identifier is made on first use in each process, so it changes from run to run,
        /// while Unity returns the same identifier for a device across runs.
        /// </summary>
        public static string deviceUniqueIdentifier => id ??= Guid.NewGuid().ToString("N");
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "PC";
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static OperatingSystemFamily operatingSystemFamily => OperatingSystem.IsWindows() ? OperatingSystemFamily.Windows : OperatingSystem.IsMacOS() ? OperatingSystemFamily.MacOSX : OperatingSystemFamily.Linux;
        /// <summary>
        /// These hardware values are fixed, while Unity reports the actual processor, memory,
        /// graphics device and battery of the machine.
        /// </summary>
        public static string processorType => "Generic CPU";
        public static int processorCount => Environment.ProcessorCount;
        public static int processorFrequency => 0;
        public static int systemMemorySize => 8192;
        public static string graphicsDeviceName => "Null Device";
        public static string graphicsDeviceVendor => "";
        public static string graphicsDeviceVersion => "Null";
        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;
        public static int graphicsMemorySize => 0;
        public static int graphicsShaderLevel => 50;
        public static bool graphicsMultiThreaded => false;
        public static int maxTextureSize => 16384;
        public static bool supportsGyroscope => false;
        public static bool supportsAccelerometer => false;
        public static bool supportsLocationService => false;
        public static bool supportsVibration => false;
        public static bool supportsAudio => true;
        public static bool supportsShadows => true;
        public static bool supportsComputeShaders => false;
        public static bool supportsInstancing => true;
        public static bool supportsRenderTextures => true;
        public static float batteryLevel => -1f;
        public static BatteryStatus batteryStatus => BatteryStatus.Unknown;
        public static bool SupportsTextureFormat(TextureFormat format) => true;
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }

    public enum OperatingSystemFamily { Other = 0, MacOSX = 1, Windows = 2, Linux = 3 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        /// <summary>Stand-in: the last cursor texture given to SetCursor (null for the system cursor).</summary>
        public static Texture2D texture { get; private set; }
        /// <summary>
        /// Only the texture is recorded; hotspot and cursorMode are ignored and no cursor changes,
        /// while Unity shows the texture as the cursor with that hotspot.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public class Display
    {
        public static Display[] displays { get; } = { new Display() };
        public static Display main => displays[0];
        /// <summary>
        /// This returns false, while Unity's method returns a Vector3 giving the mouse position
        /// relative to the display it is on.
        /// </summary>
        public static bool RelativeMouseAt(Vector3 inputMouseCoordinates) => false;
        public int renderingWidth => Screen.width;
        public int renderingHeight => Screen.height;
        /// <summary>
        /// The system size is the same as the screen size here, while Unity reports the display's
        /// native resolution.
        /// </summary>
        public int systemWidth => Screen.width;
        public int systemHeight => Screen.height;
        public bool active { get; private set; } = true;
        public void Activate() => active = true;
        public void Activate(int width, int height, int refreshRate) => active = true;
        /// <summary>
        /// Width and height are ignored and the rendering size stays the screen size, while Unity
        /// changes the resolution the display renders at.
        /// </summary>
        public void SetRenderingResolution(int w, int h) { }
    }

    /// <summary>Layer names: the engine's built-in ones, plus any a test or the Player names.</summary>
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;
        static readonly string[] layers = new string[32];
        static LayerMask() { layers[0] = "Default"; layers[1] = "TransparentFX"; layers[2] = "Ignore Raycast"; layers[4] = "Water"; layers[5] = "UI"; }

        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>Stand-in: names user layer <paramref name="layer"/> (8..31) as the project's tag manager would.</summary>
        public static void SetLayerName(int layer, string name) { if (layer >= 0 && layer < 32) layers[layer] = name; }
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? layers[layer] ?? "" : "";
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(layers, layerName);

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l != -1) m |= 1 << l; }
            return m;
        }
        public override string ToString() => m_Mask.ToString();
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2, CustomProvided = 4 }
    public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
    public enum DefaultReflectionMode { Skybox = 0, Custom = 1 }
    public enum GraphicsDeviceType { OpenGL2 = 0, Direct3D11 = 2, Null = 4, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Direct3D12 = 18, Vulkan = 21 }
    public enum CompareFunction { Disabled = 0, Never = 1, Less = 2, Equal = 3, LessEqual = 4, Greater = 5, NotEqual = 6, GreaterEqual = 7, Always = 8 }
}
