// Stand-in for the Unity engine: Animator, Animation, AnimationClip and UnityEngine.Animations. Parameters and states are held; nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool empty => length <= 0f;
        public Bounds localBounds { get; set; }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
        public void ClearCurves() { }
        /// <summary>
        /// The body is empty, so no pose is written, unlike Unity, which applies the clip at that
        /// time to the object.
        /// </summary>
        public void SampleAnimation(GameObject go, float time) { }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        internal float time, len;
        public int fullPathHash => hash;
        public int shortNameHash => hash;
        public int nameHash => hash;
        public float normalizedTime => len > 0 ? time / len : 0f;
        public float length => len;
        public float speed => 1f;
        public float speedMultiplier => 1f;
        public int tagHash => 0;
        public bool loop => false;
        public bool IsName(string name) => Animator.StringToHash(name) == hash;
        public bool IsTag(string tag) => false;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash => Animator.StringToHash(name);
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    /// <summary>Holds its parameters (by hash) and the state last asked for with Play or CrossFade.</summary>
    public class Animator : Behaviour
    {
        // replaced, not changed in place, so that a copied animator keeps its own parameters
        Dictionary<int, object> values = new Dictionary<int, object>();
        Dictionary<int, string> names = new Dictionary<int, string>();
        int state;
        float statetime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorStateOnDisable { get; set; }
        public bool fireEvents { get; set; } = true;
        public bool logWarnings { get; set; } = true;
        public bool isInitialized => runtimeAnimatorController != null;
        public bool hasBoundPlayables => false;
        public bool isHuman => false;
        public bool isOptimizable => false;
        public bool hasRootMotion => false;
        public int layerCount => 1;
        public Vector3 deltaPosition => Vector3.zero;
        public Quaternion deltaRotation => Quaternion.identity;
        public Vector3 velocity => Vector3.zero;
        public Vector3 angularVelocity => Vector3.zero;
        public Vector3 rootPosition { get => transform.position; set => transform.position = value; }
        public Quaternion rootRotation { get => transform.rotation; set => transform.rotation = value; }
        public float playbackTime { get; set; }

        /// <summary>
        /// Only parameters that were set appear, and a trigger shows as Bool. In Unity the list
        /// comes from the controller's parameters, and setting a name the controller lacks logs a
        /// warning there.
        /// </summary>
        public AnimatorControllerParameter[] parameters => values.Select(kv => new AnimatorControllerParameter
        {
            name = names.TryGetValue(kv.Key, out string n) ? n : kv.Key.ToString(),
            type = kv.Value is float ? AnimatorControllerParameterType.Float : kv.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Bool
        }).ToArray();
        public int parameterCount => values.Count;

        public static int StringToHash(string name)
        {
            // a stable 32-bit hash of the name (FNV-1a)
            uint h = 2166136261;
            foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
            return (int)h;
        }

        int key(string name) { int k = StringToHash(name); if (!names.ContainsKey(k)) names = new Dictionary<int, string>(names) { [k] = name }; return k; }
        void set(int id, object v) => values = new Dictionary<int, object>(values) { [id] = v };
        T get<T>(int id) => values.TryGetValue(id, out object v) && v is T t ? t : default;

        public void SetFloat(string name, float value) => set(key(name), value);
        public void SetFloat(int id, float value) => set(id, value);
        /// <summary>
        /// The damp time is ignored and the value is set at once, unlike Unity, which moves the
        /// float toward the value over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
        public float GetFloat(string name) => get<float>(StringToHash(name));
        public float GetFloat(int id) => get<float>(id);
        public void SetInteger(string name, int value) => set(key(name), value);
        public void SetInteger(int id, int value) => set(id, value);
        public int GetInteger(string name) => get<int>(StringToHash(name));
        public int GetInteger(int id) => get<int>(id);
        public void SetBool(string name, bool value) => set(key(name), value);
        public void SetBool(int id, bool value) => set(id, value);
        public bool GetBool(string name) => get<bool>(StringToHash(name));
        public bool GetBool(int id) => get<bool>(id);
        /// <summary>
        /// A trigger stays true until ResetTrigger, unlike Unity, where a transition that uses the
        /// trigger consumes it.
        /// </summary>
        public void SetTrigger(string name) => set(key(name), true);
        public void SetTrigger(int id) => set(id, true);
        public void ResetTrigger(string name) => set(key(name), false);
        public void ResetTrigger(int id) => set(id, false);

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
        /// <summary>
        /// Any hash becomes the current state, even one the controller lacks, unlike Unity, which
        /// logs that the state could not be found.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateNameHash; statetime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime; }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) => Play(stateName, layer, 0f);
        /// <summary>
        /// There is no blend: the state is switched at once, and IsInTransition always gives false,
        /// unlike Unity, which crossfades over the given duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => Play(stateName, layer, normalizedTimeOffset);
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => Play(stateHashName, layer, normalizedTimeOffset);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) => Play(stateName, layer, 0f);
        /// <summary>
        /// This gives true only for the state last played, unlike Unity, which answers whether the
        /// controller holds that state at all.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) => state == stateID;
        /// <summary>
        /// The length is fixed at 1, so normalizedTime is the time advanced by Update, unlike
        /// Unity, which uses the state's clip length. For example, after Play at 0 and
        /// Update(0.25f) at speed 2, normalizedTime is 0.5.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { hash = state, time = statetime, len = 1f };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        public bool IsInTransition(int layerIndex) => false;
        public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;
        public string GetLayerName(int layerIndex) => layerIndex == 0 ? "Base Layer" : null;
        public float GetLayerWeight(int layerIndex) => layerIndex == 0 ? 1f : 0f;
        public void SetLayerWeight(int layerIndex, float weight) { }
        public void Rebind() { values = new Dictionary<int, object>(); state = 0; statetime = 0; }
        public void Update(float deltaTime) { statetime += deltaTime * speed; }
        public void StartPlayback() { }
        public void StopPlayback() { }
        public void StartRecording(int frameCount) { }
        public void StopRecording() { }
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => null;
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
    }

    public class Avatar : Object
    {
        public bool isValid => true;
        public bool isHuman => false;
    }

    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }
    public enum HumanBodyBones { Hips = 0, LeftUpperLeg = 1, RightUpperLeg = 2, LeftLowerLeg = 3, RightLowerLeg = 4, LeftFoot = 5, RightFoot = 6, Spine = 7, Chest = 8, Neck = 9, Head = 10, LeftShoulder = 11, RightShoulder = 12, LeftUpperArm = 13, RightUpperArm = 14, LeftLowerArm = 15, RightLowerArm = 16, LeftHand = 17, RightHand = 18, LastBone = 55 }

    public sealed class AnimationState
    {
        internal Animation owner;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
        public float speed { get; set; } = 1f;
        public float normalizedSpeed { get => length > 0 ? speed / length : 0f; set => speed = value * length; }
        public float length => clip != null ? clip.length : 0f;
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
    }

    public enum AnimationBlendMode { Blend = 0, Additive = 1 }

    /// <summary>The legacy animation component: holds its clips as states; a played state stays playing until stopped or its clip's length has passed.</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> statelist = new List<AnimationState>();
        AnimationState playingstate;
        float started;
        int owner;

        // Instantiate copies the fields: a copy makes its own states on first use
        List<AnimationState> states
        {
            get
            {
                if (owner != instanceid)
                {
                    owner = instanceid;
                    var copies = statelist.Select(s => new AnimationState { owner = this, clip = s.clip, name = s.name, enabled = s.enabled, weight = s.weight, wrapMode = s.wrapMode, time = s.time, speed = s.speed, layer = s.layer, blendMode = s.blendMode }).ToList();
                    if (playingstate != null) playingstate = copies[statelist.IndexOf(playingstate)];
                    statelist = copies;
                }
                return statelist;
            }
        }
        AnimationState playing { get { _ = states; return playingstate; } set { _ = states; playingstate = value; } }

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public Bounds localBounds { get; set; }

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();
        public int GetClipCount() => states.Count;

        public bool isPlaying => playing != null && stillplaying(playing);
        public bool IsPlaying(string name) => playing != null && playing.name == name && stillplaying(playing);
        bool stillplaying(AnimationState s)
        {
            WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
            return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || Time.time - started <= s.length / Math.Max(Math.Abs(s.speed), 1e-6f);
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            states.Add(new AnimationState { owner = this, clip = clip, name = newName, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
        }
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) => AddClip(clip, newName);
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) => AddClip(clip, newName);
        public void RemoveClip(AnimationClip clip) => states.RemoveAll(s => s.clip == clip);
        public void RemoveClip(string clipName) => states.RemoveAll(s => s.name == clipName);

        AnimationState find(string name)
        {
            AnimationState s = this[name];
            if (s == null && clip != null && clip.name == name) { AddClip(clip, name); s = this[name]; }
            return s;
        }

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = find(animation);
            if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            playing = s; s.enabled = true; s.time = 0f; started = Time.time;
            return true;
        }
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(animation, mode);
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { AnimationState s = find(animation); if (s != null) s.weight = targetWeight; }
        /// <summary>
        /// The state plays at once instead of waiting for the others to finish, and the playing
        /// state itself is returned, unlike Unity, which queues a copy of the state.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); return playing; }
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) => PlayQueued(animation, queue, mode);
        public void Stop() { if (playing != null) playing.enabled = false; playing = null; }
        public void Stop(string name) { if (playing != null && playing.name == name) Stop(); }
        public void Rewind() { foreach (AnimationState s in states) s.time = 0f; started = Time.time; }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; if (playing == s) started = Time.time; }
        /// <summary>
        /// The body is empty, unlike Unity, which applies the current states to the object.
        /// </summary>
        public void Sample() { }
        public void SyncLayer(int layer) { }
        public AnimationClip GetClip(string name) => this[name]?.clip;
    }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
}

namespace UnityEngine.Animations
{
    [Flags] public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }

    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }
        public float weight { get; set; }
    }

    public interface IConstraint
    {
        float weight { get; set; }
        bool constraintActive { get; set; }
        bool locked { get; set; }
        int sourceCount { get; }
        int AddSource(ConstraintSource source);
        void RemoveSource(int index);
        ConstraintSource GetSource(int index);
        void SetSource(int index, ConstraintSource source);
    }
}
