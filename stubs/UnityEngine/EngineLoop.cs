// Stand-in for the Unity engine: the player loop (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnGUI, coroutines, Invoke, deferred Destroy, scene loading). Not an engine type: the Player and the tests step it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class invocation { public string method; public float due; public float rate; }

        internal static List<GameObject> gameobjects = new List<GameObject>();
        static readonly HashSet<Component> awakened = new HashSet<Component>(ReferenceEqualityComparer.Instance as IEqualityComparer<Component>);
        static readonly HashSet<Component> started = new HashSet<Component>(ReferenceEqualityComparer.Instance as IEqualityComparer<Component>);
        static readonly List<(Object obj, float due)> pendingdestroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedaccumulator;

        /// <summary>Set by the Player and the tests: builds scene N (its controller and looked-up objects) after a load.</summary>
        public static Action<int> sceneloader;

        internal static MethodInfo findmethod(Type t, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
                for (Type b = t; b != null && m == null; b = b.BaseType)
                    m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                return methods[(t, name)] = m;
            }
        }

        // Calls a message method; an exception is logged and the loop goes on, as in the engine.
        internal static object call(Component c, MethodInfo m, object[] args = null)
        {
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb && !Object.IsNull(mb)) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
                return null;
            }
        }

        static void message(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = findmethod(c.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) call(c, m);
        }

        internal static void awake(Component c)
        {
            if (awakened.Add(c)) message(c, "Awake");
            if (c is Behaviour b && b.enabledflag && !Object.IsNull(c) && c.gameObject.activeInHierarchy) enable(b);
        }

        internal static void enable(Behaviour b)
        {
            if (!awakened.Contains(b)) { awake(b); return; }
            message(b, "OnEnable");
        }

        // Deactivating the object stops its coroutines; disabling the behaviour alone does not.
        internal static void disable(Behaviour b, bool deactivating = false)
        {
            if (deactivating && b is MonoBehaviour mb) foreach (Coroutine c in mb.coroutines.ToArray()) c.stop();
            message(b, "OnDisable");
        }

        internal static void scheduledestroy(Object o, float t) => pendingdestroys.Add((o, Time.time + t));

        internal static void destroynow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) destroynow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    if (Object.IsNull(c)) continue;
                    if (active && c is Behaviour b && b.enabledflag) disable(b);
                    if (awakened.Contains(c)) message(c, "OnDestroy");
                }
                foreach (Component c in go.components.ToArray()) forget(c);
                go.transform.setparentraw(null);
                go.ondestroyed();
            }
            else if (o is Component c)
            {
                if (c is Transform) { destroynow(c.gameObject); return; }
                if (c is Behaviour b && b.enabledflag && c.gameObject.activeInHierarchy) disable(b);
                if (awakened.Contains(c)) message(c, "OnDestroy");
                forget(c);
            }
            else o.ondestroyed();
        }

        static void forget(Component c)
        {
            if (c is MonoBehaviour mb) { foreach (Coroutine r in mb.coroutines.ToArray()) r.stop(); mb.invokes.Clear(); }
            awakened.Remove(c);
            started.Remove(c);
            c.ondestroyed();
        }

        static IEnumerable<MonoBehaviour> live() => live(false);

        // The behaviours of active objects; coroutines also run on disabled ones.
        static IEnumerable<MonoBehaviour> live(bool withdisabled)
        {
            foreach (GameObject go in gameobjects.ToArray())
            {
                if (Object.IsNull(go) || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !Object.IsNull(mb) && (withdisabled || mb.enabledflag) && go.activeInHierarchy) yield return mb;
            }
        }

        static void runstarts()
        {
            // Start runs in at most ten passes per frame. A behaviour first created by a Start
            // call in the tenth pass gets its own Start only next frame, so it misses this frame's
            // Update, whereas Unity has no such pass limit.
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = live().Where(mb => !started.Contains(mb)).ToList();
                if (todo.Count == 0) return;
                foreach (MonoBehaviour mb in todo)
                    if (!Object.IsNull(mb) && mb.isActiveAndEnabled && started.Add(mb)) message(mb, "Start");
            }
        }

        static void each(string name)
        {
            foreach (MonoBehaviour mb in live())
                if (started.Contains(mb) && mb.isActiveAndEnabled) message(mb, name);
        }

        static void resume(Func<Coroutine, bool> wanted)
        {
            foreach (MonoBehaviour mb in live(true))
                foreach (Coroutine c in mb.coroutines.ToArray())
                    if (!c.done && wanted(c)) c.step();
        }

        /// <summary>Runs one frame of the player loop with the given frame time.</summary>
        public static void step(float deltatime = 1f / 60f)
        {
            Time.advance(deltatime);
            runstarts();
            fixedaccumulator += deltatime;
            // The number of fixed steps comes from the raw deltatime, with no cap like Unity's
            // Time.maximumDeltaTime. For example, a step(1f) at a 0.02 s fixed step runs
            // FixedUpdate 50 times in one frame.
            while (fixedaccumulator >= Time.fixedDeltaTime)
            {
                fixedaccumulator -= Time.fixedDeltaTime;
                Time.infixed = true;
                Time.fixedTime += Time.fixedDeltaTime;
                each("FixedUpdate");
                Time.infixed = false;
                resume(c => c.waiting is WaitForFixedUpdate);
            }
            Input.beginframe();
            each("Update");
            resume(c => c.ready());
            foreach (MonoBehaviour mb in live())
                foreach (invocation i in mb.invokes.ToArray())
                    if (i.due <= Time.time)
                    {
                        if (i.rate < 0) mb.invokes.Remove(i); else i.due += Math.Max(i.rate, 1e-4f);
                        MethodInfo m = findmethod(mb.GetType(), i.method);
                        if (m != null) call(mb, m);
                    }
            each("LateUpdate");
            // OnGUI gets one call per frame here. Unity calls it at least twice per frame, for
            // layout and repaint, plus once more for each input event.
            each("OnGUI");
            resume(c => c.waiting is WaitForEndOfFrame);
            foreach (var d in pendingdestroys.Where(p => p.due <= Time.time).ToList())
            {
                pendingdestroys.Remove(d);
                destroynow(d.obj);
            }
            Input.endframe();
            int scene = SceneManagement.SceneManager.pending;
            if (scene >= 0)
            {
                SceneManagement.SceneManager.pending = -1;
                loadscene(scene);
            }
        }

        /// <summary>Destroys every object not kept with DontDestroyOnLoad and builds scene N through sceneloader.</summary>
        public static void loadscene(int index)
        {
            foreach (GameObject go in gameobjects.ToArray())
                if (!Object.IsNull(go) && go.transform.parent == null && !go.dontdestroyonload) destroynow(go);
            pendingdestroys.Clear();
            SceneManagement.SceneManager.current = index;
            Time.levelload = Time.time;
            sceneloader?.Invoke(index);
            SceneManagement.SceneManager.loaded(index);
        }

        /// <summary>Destroys every object and resets the clock, the input and the stored preferences: a fresh start for a test.</summary>
        public static void reset()
        {
            foreach (GameObject go in gameobjects.ToArray()) if (!Object.IsNull(go) && go.transform.parent == null) destroynow(go);
            gameobjects.Clear();
            awakened.Clear();
            started.Clear();
            pendingdestroys.Clear();
            fixedaccumulator = 0;
            Time.resetclock();
            Input.reset();
            SceneManagement.SceneManager.pending = -1;
            Application.quitrequested = false;
        }

        /// <summary>The texts that active UI elements show, in hierarchy order.</summary>
        public static List<string> visibletexts()
        {
            var r = new List<string>();
            foreach (GameObject go in gameobjects.ToArray())
            {
                if (Object.IsNull(go) || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Behaviour b && b.enabledflag && c is IShowsText t && !string.IsNullOrEmpty(t.shown)) r.Add(t.shown);
            }
            return r;
        }
    }

    /// <summary>Stand-in hook: a UI element whose text the Player prints.</summary>
    public interface IShowsText { string shown { get; } }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator root;
        internal object waiting;
        internal float waituntil;
        internal bool done;
        internal string methodname;
        internal int lastframe = -1;
        bool started;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void stop() { done = true; owner.coroutines.Remove(this); }

        internal bool ready()
        {
            switch (waiting)
            {
                case null: return true;
                case WaitForFixedUpdate _: case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.time >= waituntil;
                case WaitForSecondsRealtime w: return !w.keepWaiting;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal void step()
        {
            if (lastframe == Time.frameCount && waiting == null && stack.Count > 0 && started) return;
            started = true;
            lastframe = Time.frameCount;
            while (!done)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); stop(); return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { stop(); return; }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waiting = y;
                if (y is WaitForSeconds ws) waituntil = Time.time + ws.seconds;
                return;
            }
        }
    }
}
