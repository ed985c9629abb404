// Stand-in for the third-party AltSDK2 2-D drawing library: the paint component, its paint event and the library's timer.
using System;
using System.Collections.Generic;
using AltSDK2.Runtime.Drawing;
using AltSDK2.Runtime.IGUI;
using UnityEngine;
using UnityEngine.Events;

namespace AltSDK2.Runtime.IGUI
{
    /// <summary>What a paint handler receives: the surface and the part of it to repaint.</summary>
    public class PaintEventArgs : EventArgs
    {
        public IGraphics Graphics { get; }
        public Rectangle ClipRectangle { get; }

        public PaintEventArgs(IGraphics graphics, Rectangle clipRectangle)
        {
            Graphics = graphics ?? throw new ArgumentNullException(nameof(graphics));
            ClipRectangle = clipRectangle;
        }
    }
}

namespace AltSDK2.Runtime
{
    /// <summary>
    /// Raises Tick every Interval milliseconds of unscaled frame time while enabled. Running
    /// timers are advanced once per frame by a hidden object that survives scene loads.
    /// </summary>
    public class Timer
    {
        static readonly List<Timer> running = new List<Timer>();
        static GameObject pump;

        float elapsed;
        bool enabled;

        public int Interval { get; set; }
        public event EventHandler Tick;

        public Timer() : this(100) { }
        public Timer(int interval)
        {
            if (interval <= 0) throw new ArgumentOutOfRangeException(nameof(interval), "Interval must be greater than zero");
            Interval = interval;
        }

        public bool Enabled
        {
            get => enabled;
            set
            {
                if (value == enabled) return;
                enabled = value;
                elapsed = 0;
                if (value)
                {
                    running.Add(this);
                    if (!pump)
                    {
                        pump = new GameObject("AltSDK2.Timer");
                        pump.hideFlags = HideFlags.HideAndDontSave;
                        pump.AddComponent<TimerPump>();
                        UnityEngine.Object.DontDestroyOnLoad(pump);
                    }
                }
                else running.Remove(this);
            }
        }

        public void Start() => Enabled = true;
        public void Stop() => Enabled = false;

        // One tick per whole interval elapsed; a long frame raises several.
        internal static void advance(float ms)
        {
            foreach (Timer t in running.ToArray())
            {
                if (!t.enabled) continue;
                t.elapsed += ms;
                while (t.enabled && t.elapsed >= t.Interval)
                {
                    t.elapsed -= t.Interval;
                    t.Tick?.Invoke(t, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>Drives the running timers from the frame loop.</summary>
    internal class TimerPump : MonoBehaviour
    {
        void Update() => Timer.advance(Time.unscaledDeltaTime * 1000f);
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A drawing surface shown through mainTexture. Invalidate asks for a repaint: on the next
    /// frame onPaint is raised with a fresh surface of the texture's size. The first frame paints
    /// once without being asked.
    /// </summary>
    public class AltSDK2DrawingPaint : MonoBehaviour
    {
        [Serializable] public class PaintEvent : UnityEvent<PaintEventArgs> { }

        [SerializeField] int width = 512;
        [SerializeField] int height = 512;

        Texture2D texture;
        bool invalid = true;

        public PaintEvent onPaint = new PaintEvent();

        public Texture mainTexture
        {
            get
            {
                if (texture == null) texture = new Texture2D(Math.Max(1, width), Math.Max(1, height));
                return texture;
            }
        }

        public void Invalidate() => invalid = true;

        void Update()
        {
            if (!invalid) return;
            invalid = false;
            Texture t = mainTexture;
            PaintGraphics g = new PaintGraphics(t.width, t.height);
            onPaint.Invoke(new PaintEventArgs(g, new Rectangle(0, 0, t.width, t.height)));
        }
    }
}
