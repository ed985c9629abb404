// Stand-in for the Unity engine: ParticleSystem and the modules and curves it is set up with. Settings and play state are held; no particle is simulated.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
    public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, ConeVolume = 8, Circle = 10, SingleSidedEdge = 12, MeshRenderer = 13, SkinnedMeshRenderer = 14, BoxShell = 15, BoxEdge = 16, Donut = 17, Rectangle = 18, Sprite = 19, SpriteRenderer = 20 }
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }

    /// <summary>Play, Stop, Pause and Clear change the held state; time runs from Play while playing.</summary>
    public sealed class ParticleSystem : Component
    {
        // The modules are handles onto these settings, as in the engine; a struct, so that a copied system has its own.
        internal struct ModuleSettings
        {
            public ModuleSettings() { }
            public float duration = 5f, simulationSpeed = 1f, gravityModifierMultiplier = 1f;
            public bool loop = true, playOnAwake = true, prewarm, useUnscaledTime;
            public MinMaxCurve startDelay = 0f, startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation = 0f, gravityModifier = 0f;
            public MinMaxGradient startColor = Color.white;
            public int maxParticles = 1000;
            public ParticleSystemSimulationSpace simulationSpace;
            public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
            public ParticleSystemStopAction stopAction;
            public bool emissionEnabled = true;
            public MinMaxCurve rateOverTime = 10f, rateOverDistance = 0f;
            public Burst[] bursts = new Burst[0];
            public bool shapeEnabled = true;
            public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
            public float angle = 25f, radius = 1f, radiusThickness = 1f, arc = 360f;
            public Vector3 position, rotation, scale = Vector3.one;
            public Mesh mesh;
        }

        internal ModuleSettings s = new ModuleSettings();
        bool playing, paused;
        float started, pausedat;
        int emitted;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing && !paused;
        public bool isEmitting => playing && !paused && (s.loop || time < s.duration);
        public bool IsAlive() => IsAlive(true);
        /// <summary>
        /// withChildren is ignored, so child systems are not checked; in Unity, passing true also
        /// counts a child that is still emitting or has live particles.
        /// </summary>
        public bool IsAlive(bool withChildren) => isEmitting || particleCount > 0;
        /// <summary>
        /// The count only rises through Emit and only falls through Clear or a Stop with
        /// StopEmittingAndClear, so particles never die after their lifetime as they do in Unity,
        /// and playing emits nothing by rate or bursts.
        /// </summary>
        public int particleCount => Math.Min(emitted, s.maxParticles);
        /// <summary>
        /// Time runs on from Play without limit and always reads Time.time, whereas Unity wraps
        /// time within duration for a looping system and uses unscaled time when useUnscaledTime is
        /// set; startDelay is not applied here either.
        /// </summary>
        public float time { get => !playing && !paused ? 0f : ((paused ? pausedat : Time.time) - started) * s.simulationSpeed; set => started = (paused ? pausedat : Time.time) - value / Math.Max(s.simulationSpeed, 1e-6f); }
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;

        // the properties the engine kept before the modules
        public float duration => s.duration;
        public bool loop { get => s.loop; set => s.loop = value; }
        public bool playOnAwake { get => s.playOnAwake; set => s.playOnAwake = value; }
        public Color startColor { get => s.startColor.color; set => s.startColor = value; }
        public float startSize { get => s.startSize.constant; set => s.startSize = value; }
        public float startSpeed { get => s.startSpeed.constant; set => s.startSpeed = value; }
        public float startLifetime { get => s.startLifetime.constant; set => s.startLifetime = value; }
        public float startDelay { get => s.startDelay.constant; set => s.startDelay = value; }
        public float startRotation { get => s.startRotation.constant; set => s.startRotation = value; }
        public float gravityModifier { get => s.gravityModifier.constant; set => s.gravityModifier = value; }
        public float playbackSpeed { get => s.simulationSpeed; set => s.simulationSpeed = value; }
        public int maxParticles { get => s.maxParticles; set => s.maxParticles = value; }
        public bool enableEmission { get => s.emissionEnabled; set => s.emissionEnabled = value; }
        public float emissionRate { get => s.rateOverTime.constant; set => s.rateOverTime = value; }
        public ParticleSystemSimulationSpace simulationSpace { get => s.simulationSpace; set => s.simulationSpace = value; }

        ParticleSystem[] family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (ParticleSystem p in family(withChildren)) p.play(); }
        void play() { if (paused) { paused = false; started += Time.time - pausedat; return; } if (!playing) { playing = true; started = Time.time; } }
        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        /// <summary>
        /// stopAction is never carried out here; in Unity, Disable, Destroy or Callback happens
        /// once the system has stopped and its last particle has died.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { foreach (ParticleSystem p in family(withChildren)) { p.playing = p.paused = false; if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.emitted = 0; } }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { foreach (ParticleSystem p in family(withChildren)) if (p.playing && !p.paused) { p.paused = true; p.pausedat = Time.time; } }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { foreach (ParticleSystem p in family(withChildren)) p.emitted = 0; }
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true) { foreach (ParticleSystem p in family(withChildren)) { p.paused = true; p.playing = true; p.pausedat = Time.time; p.started = Time.time - (restart ? t : p.time + t); } }
        public void Emit(int count) => emitted += Math.Max(0, count);
        /// <summary>
        /// The EmitParams are ignored and only the count is added, whereas Unity gives the emitted
        /// particles the position, velocity, lifetime, size and colour set in them.
        /// </summary>
        public void Emit(EmitParams emitParams, int count) => Emit(count);
        /// <summary>
        /// Empty here, so no sub-emitter is ever triggered, unlike Unity, which emits from the
        /// sub-emitter at that index.
        /// </summary>
        public void TriggerSubEmitter(int subEmitterIndex) { }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1f; curveMin = curveMax = null; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; curveMin = curveMax = null; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) { mode = ParticleSystemCurveMode.Curve; constantMin = constantMax = 0f; curveMultiplier = multiplier; curveMin = null; curveMax = curve; }
            public ParticleSystemCurveMode mode { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float constant { get => constantMax; set => constantMax = value; }
            public float curveMultiplier { get; set; }
            public AnimationCurve curveMin { get; set; }
            public AnimationCurve curveMax { get; set; }
            public AnimationCurve curve { get => curveMax; set => curveMax = value; }
            public float Evaluate(float time) => Evaluate(time, 1f);
            public float Evaluate(float time, float lerpFactor)
            {
                switch (mode)
                {
                    case ParticleSystemCurveMode.Constant: return constantMax;
                    case ParticleSystemCurveMode.TwoConstants: return constantMin + (constantMax - constantMin) * lerpFactor;
                    case ParticleSystemCurveMode.Curve: return (curveMax?.Evaluate(time) ?? 0f) * curveMultiplier;
                    default: float a = curveMin?.Evaluate(time) ?? 0f, b = curveMax?.Evaluate(time) ?? 0f; return (a + (b - a) * lerpFactor) * curveMultiplier;
                }
            }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; colorMin = colorMax = color; gradientMin = gradientMax = null; }
            public MinMaxGradient(Color min, Color max) { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; gradientMin = gradientMax = null; }
            public MinMaxGradient(Gradient gradient) { mode = ParticleSystemGradientMode.Gradient; colorMin = colorMax = Color.white; gradientMin = null; gradientMax = gradient; }
            public ParticleSystemGradientMode mode { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Color color { get => colorMax; set => colorMax = value; }
            public Gradient gradientMin { get; set; }
            public Gradient gradientMax { get; set; }
            public Gradient gradient { get => gradientMax; set => gradientMax = value; }
            public Color Evaluate(float time) => Evaluate(time, 1f);
            public Color Evaluate(float time, float lerpFactor)
            {
                switch (mode)
                {
                    case ParticleSystemGradientMode.Color: return colorMax;
                    case ParticleSystemGradientMode.TwoColors: return Color.Lerp(colorMin, colorMax, lerpFactor);
                    // TwoGradients evaluates only gradientMax at time and ignores gradientMin and
                    // lerpFactor, whereas Unity blends the two gradients by lerpFactor.
                    default: return gradientMax?.Evaluate(time) ?? colorMax;
                }
            }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        public struct Burst
        {
            public Burst(float time, short count) { this.time = time; this.count = count; cycleCount = 1; repeatInterval = 0.01f; probability = 1f; }
            public Burst(float time, MinMaxCurve count) { this.time = time; this.count = count; cycleCount = 1; repeatInterval = 0.01f; probability = 1f; }
            public float time { get; set; }
            public MinMaxCurve count { get; set; }
            public int cycleCount { get; set; }
            public float repeatInterval { get; set; }
            public float probability { get; set; }
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
            public bool applyShapeToPosition { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.s.duration; set => ps.s.duration = value; }
            public bool loop { get => ps.s.loop; set => ps.s.loop = value; }
            public bool prewarm { get => ps.s.prewarm; set => ps.s.prewarm = value; }
            public bool playOnAwake { get => ps.s.playOnAwake; set => ps.s.playOnAwake = value; }
            public MinMaxCurve startDelay { get => ps.s.startDelay; set => ps.s.startDelay = value; }
            public MinMaxCurve startLifetime { get => ps.s.startLifetime; set => ps.s.startLifetime = value; }
            public MinMaxCurve startSpeed { get => ps.s.startSpeed; set => ps.s.startSpeed = value; }
            public MinMaxCurve startSize { get => ps.s.startSize; set => ps.s.startSize = value; }
            public MinMaxCurve startRotation { get => ps.s.startRotation; set => ps.s.startRotation = value; }
            public MinMaxGradient startColor { get => ps.s.startColor; set => ps.s.startColor = value; }
            public MinMaxCurve gravityModifier { get => ps.s.gravityModifier; set => ps.s.gravityModifier = value; }
            public float gravityModifierMultiplier { get => ps.s.gravityModifierMultiplier; set => ps.s.gravityModifierMultiplier = value; }
            public float simulationSpeed { get => ps.s.simulationSpeed; set => ps.s.simulationSpeed = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.s.simulationSpace; set => ps.s.simulationSpace = value; }
            public ParticleSystemScalingMode scalingMode { get => ps.s.scalingMode; set => ps.s.scalingMode = value; }
            public bool useUnscaledTime { get => ps.s.useUnscaledTime; set => ps.s.useUnscaledTime = value; }
            public int maxParticles { get => ps.s.maxParticles; set => ps.s.maxParticles = value; }
            public ParticleSystemStopAction stopAction { get => ps.s.stopAction; set => ps.s.stopAction = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.s.emissionEnabled; set => ps.s.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.s.rateOverTime; set => ps.s.rateOverTime = value; }
            public float rateOverTimeMultiplier { get => ps.s.rateOverTime.constant; set { var c = ps.s.rateOverTime; c.constant = value; ps.s.rateOverTime = c; } }
            public MinMaxCurve rateOverDistance { get => ps.s.rateOverDistance; set => ps.s.rateOverDistance = value; }
            public int burstCount { get => ps.s.bursts.Length; set => Array.Resize(ref ps.s.bursts, Math.Max(0, value)); }
            public void SetBursts(Burst[] bursts) => ps.s.bursts = (Burst[])bursts.Clone();
            public int GetBursts(Burst[] bursts) { int n = Math.Min(bursts.Length, ps.s.bursts.Length); Array.Copy(ps.s.bursts, bursts, n); return n; }
            public void SetBurst(int index, Burst burst) { var b = (Burst[])ps.s.bursts.Clone(); b[index] = burst; ps.s.bursts = b; }
            public Burst GetBurst(int index) => ps.s.bursts[index];
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.s.shapeEnabled; set => ps.s.shapeEnabled = value; }
            public ParticleSystemShapeType shapeType { get => ps.s.shapeType; set => ps.s.shapeType = value; }
            public float angle { get => ps.s.angle; set => ps.s.angle = value; }
            public float radius { get => ps.s.radius; set => ps.s.radius = value; }
            public float radiusThickness { get => ps.s.radiusThickness; set => ps.s.radiusThickness = value; }
            public float arc { get => ps.s.arc; set => ps.s.arc = value; }
            public Vector3 position { get => ps.s.position; set => ps.s.position = value; }
            public Vector3 rotation { get => ps.s.rotation; set => ps.s.rotation = value; }
            public Vector3 scale { get => ps.s.scale; set => ps.s.scale = value; }
            public Mesh mesh { get => ps.s.mesh; set => ps.s.mesh = value; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public Mesh mesh { get; set; }
        public Material trailMaterial { get; set; }
        public float minParticleSize { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
    }
}
