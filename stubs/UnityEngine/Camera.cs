// Stand-in for the Unity engine: Camera, with screen, viewport and world conversions from a simple perspective (or orthographic) model. Nothing is rendered.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Derives projection and view matrices and the screen, viewport and world conversions from
    /// fieldOfView or orthographicSize, aspect and the transform, with pixel sizes from the target
    /// texture or Screen; nothing is rendered.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum StereoTargetEyeMask { None = 0, Left = 1, Right = 2, Both = 3 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
    public enum OpaqueSortMode { Default = 0, FrontToBack = 1, NoDistanceSort = 2 }
    public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2, CustomAxis = 3 }

    /// <summary>
    /// The camera looks along its transform's forward axis. Screen points are in pixels of the camera's pixelRect
    /// (the screen, or its target texture) with z the distance along that axis; viewport points are 0..1.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public enum MonoOrStereoscopicEye { Left = 0, Right = 1, Mono = 2 }

        float? aspectset;
        Matrix4x4? projectionset, worldtocameraset;

        public static Camera current { get; internal set; }
        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                // With no camera tagged MainCamera this falls back to the first camera, where
                // Unity returns null.
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }
        public static Camera[] allCameras => Object.findall(typeof(Camera), false).Cast<Camera>().ToArray();
        public static int allCamerasCount => allCameras.Length;
        public static int GetAllCameras(Camera[] cameras) { Camera[] a = allCameras; int n = Math.Min(a.Length, cameras.Length); Array.Copy(a, cameras, n); return n; }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public RenderTexture targetTexture { get; set; }
        public int targetDisplay { get; set; }
        public bool forceIntoRenderTexture { get; set; }
        public bool allowHDR { get; set; } = true;
        public bool allowMSAA { get; set; } = true;
        public bool allowDynamicResolution { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        /// <summary>
        /// Always Forward here, whatever renderingPath says; Unity reports the path actually used.
        /// </summary>
        public RenderingPath actualRenderingPath => RenderingPath.Forward;
        public OpaqueSortMode opaqueSortMode { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }
        public StereoTargetEyeMask stereoTargetEye { get; set; } = StereoTargetEyeMask.Both;
        public bool stereoEnabled => false;
        public float[] layerCullDistances { get; set; } = new float[32];
        public bool layerCullSpherical { get; set; }
        public bool usePhysicalProperties { get; set; }
        public Vector2 sensorSize { get; set; } = new Vector2(36f, 24f);
        public Vector2 lensShift { get; set; }
        public float focalLength { get => sensorSize.y * 0.5f / (float)Math.Tan(fieldOfView * Math.PI / 360.0); set => fieldOfView = (float)(2.0 * Math.Atan(sensorSize.y * 0.5f / value) * 180.0 / Math.PI); }
        public Camera.GateFitMode gateFit { get; set; } = GateFitMode.Horizontal;
        public enum GateFitMode { Vertical = 1, Horizontal = 2, Fill = 3, Overscan = 4, None = 0 }

        /// <summary>The normalized rectangle of the screen the camera draws to.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                Rect r = rect;
                float x0 = Mathf.Clamp01(r.xMin), y0 = Mathf.Clamp01(r.yMin), x1 = Mathf.Clamp01(r.xMax), y1 = Mathf.Clamp01(r.yMax);
                return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public int scaledPixelWidth => pixelWidth;
        public int scaledPixelHeight => pixelHeight;

        public float aspect
        {
            get { if (aspectset.HasValue) return aspectset.Value; Rect p = pixelRect; return p.height > 0 ? p.width / p.height : 1f; }
            set => aspectset = value;
        }
        public void ResetAspect() => aspectset = null;

        Vector3 pos => transform.position;
        Quaternion rot => transform.rotation;

        public Matrix4x4 projectionMatrix
        {
            get => projectionset ?? (orthographic
                ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane)
                : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane));
            set => projectionset = value;
        }
        public Matrix4x4 nonJitteredProjectionMatrix { get => projectionMatrix; set => projectionMatrix = value; }
        public void ResetProjectionMatrix() => projectionset = null;

        // View space as the engine defines it: the camera looks down -z there.
        public Matrix4x4 worldToCameraMatrix
        {
            get => worldtocameraset ?? Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(pos, rot, Vector3.one).inverse;
            set => worldtocameraset = value;
        }
        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;
        public void ResetWorldToCameraMatrix() => worldtocameraset = null;
        /// <summary>
        /// The setter is ignored here, unlike Unity, where a set culling matrix is used until
        /// reset.
        /// </summary>
        public Matrix4x4 cullingMatrix { get => projectionMatrix * worldToCameraMatrix; set { } }
        /// <summary>
        /// Always zero here; Unity reports the camera's movement speed.
        /// </summary>
        public Vector3 velocity => Vector3.zero;

        // half extents of the view at a distance z in front of the camera
        void halfsize(float z, out float hw, out float hh)
        {
            hh = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            hw = hh * aspect;
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            halfsize(position.z, out float hw, out float hh);
            Vector3 local = new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z);
            return pos + rot * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(rot) * (position - pos);
            halfsize(local.z, out float hw, out float hh);
            return new Vector3((local.x / hw + 1f) * 0.5f, (local.y / hh + 1f) * 0.5f, local.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position) { Rect p = pixelRect; return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z); }
        public Vector3 ScreenToViewportPoint(Vector3 position) { Rect p = pixelRect; return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z); }
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        /// <summary>
        /// The eye argument is ignored in these overloads; stereo is off in this stub.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position, MonoOrStereoscopicEye eye) => ScreenToWorldPoint(position);
        public Vector3 WorldToScreenPoint(Vector3 position, MonoOrStereoscopicEye eye) => WorldToScreenPoint(position);
        public Vector3 ViewportToWorldPoint(Vector3 position, MonoOrStereoscopicEye eye) => ViewportToWorldPoint(position);
        public Vector3 WorldToViewportPoint(Vector3 position, MonoOrStereoscopicEye eye) => WorldToViewportPoint(position);

        // Rays start on the near plane and, in perspective, point away from the camera's position.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, orthographic ? rot * Vector3.forward : near - pos);
        }
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
        public Ray ScreenPointToRay(Vector3 position, MonoOrStereoscopicEye eye) => ScreenPointToRay(position);
        public Ray ViewportPointToRay(Vector3 position, MonoOrStereoscopicEye eye) => ViewportPointToRay(position);

        public void CalculateFrustumCorners(Rect viewport, float z, MonoOrStereoscopicEye eye, Vector3[] outCorners)
        {
            halfsize(z, out float hw, out float hh);
            Vector2[] c = { new Vector2(viewport.xMin, viewport.yMin), new Vector2(viewport.xMin, viewport.yMax), new Vector2(viewport.xMax, viewport.yMax), new Vector2(viewport.xMax, viewport.yMin) };
            for (int i = 0; i < 4 && i < outCorners.Length; i++) outCorners[i] = new Vector3((c[i].x * 2f - 1f) * hw, (c[i].y * 2f - 1f) * hh, z);
        }

        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }
        public void SetReplacementShader(Shader shader, string replacementTag) { }
        public void ResetReplacementShader() { }
        /// <summary>
        /// Copies only these settings and the pose; Unity copies all camera settings and the layer
        /// as well.
        /// </summary>
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; orthographic = other.orthographic;
            orthographicSize = other.orthographicSize; depth = other.depth; cullingMask = other.cullingMask; clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor; rect = other.rect; targetTexture = other.targetTexture; aspectset = other.aspectset;
            if (transform != null && other.transform != null) { transform.position = other.transform.position; transform.rotation = other.transform.rotation; }
        }

        public static float FieldOfViewToFocalLength(float fieldOfView, float sensorSize) => sensorSize * 0.5f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        public static float FocalLengthToFieldOfView(float focalLength, float sensorSize) => (float)(2.0 * Math.Atan(sensorSize * 0.5f / focalLength) * 180.0 / Math.PI);
        public static float VerticalToHorizontalFieldOfView(float verticalFieldOfView, float aspectRatio) => (float)(2.0 * Math.Atan(Math.Tan(verticalFieldOfView * Math.PI / 360.0) * aspectRatio) * 180.0 / Math.PI);
        public static float HorizontalToVerticalFieldOfView(float horizontalFieldOfView, float aspectRatio) => (float)(2.0 * Math.Atan(Math.Tan(horizontalFieldOfView * Math.PI / 360.0) / aspectRatio) * 180.0 / Math.PI);
    }
}
