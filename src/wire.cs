using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of the 3-D cables drawn between two objects that carry a `connection`. Each cable is a
/// rope object o, a straight line from the point picked on start to the point picked on end, with
/// its own colour and radius. The lists are static, so every part of the program sees the same
/// cables; an index into thewires names one cable.
/// </summary>
public class wire
{
    public struct awire
    {
        public GameObject start;
        public GameObject end;
        /// <summary>
        /// The rope object drawn for the cable; removewire takes it.
        /// </summary>
        public GameObject o;
        public Color col;
        public float radius;
    }

    /// <summary>
    /// The cables in the scene now.
    /// </summary>
    public static List<awire> thewires = new List<awire>();
    /// <summary>
    /// The cables as they stand before the simulation runs (start and end follow a custom device
    /// that is rebuilt).
    /// </summary>
    public static List<awire> initialwires = new List<awire>();

    /// <summary>
    /// Adds a cable of colour col and radius w from startpoint on source to endpoint on target, and
    /// returns its rope object.
    /// </summary>
    public static GameObject createwire(GameObject source, Vector3 startpoint, GameObject target, Vector3 endpoint, Color col, float w)
    {
        GameObject o = new GameObject("wire");
        LineRenderer lr = o.AddComponent<LineRenderer>();
        lr.positionCount = 2;
        lr.SetPosition(0, startpoint);
        lr.SetPosition(1, endpoint);
        lr.startWidth = lr.endWidth = 2 * w;
        lr.startColor = lr.endColor = col;
        awire aw;
        aw.start = source;
        aw.end = target;
        aw.o = o;
        aw.col = col;
        aw.radius = w;
        thewires.Add(aw);
        return o;
    }

    /// <summary>
    /// Removes the cable whose rope object is o.
    /// </summary>
    public static void removewire(GameObject o)
    {
        thewires.RemoveAt(getindex(o));
        Object.Destroy(o);
    }

    /// <summary>
    /// Index in thewires of the cable under the ray, or -1: the ray must pass within the cable's
    /// radius, and the cable nearest along the ray wins.
    /// </summary>
    public static int GetClosestWire(Ray ray)
    {
        int best = -1;
        float bestt = float.MaxValue;
        for (int i = 0; i < thewires.Count; i++)
        {
            LineRenderer lr = thewires[i].o.GetComponent<LineRenderer>();
            Vector3 a = lr.GetPosition(0), d = lr.GetPosition(1) - a, r = ray.origin - a;
            // closest points of the ray (t along it) and of the segment a + u d, u in 0..1
            float dd = Vector3.Dot(d, d), k = Vector3.Dot(ray.direction, d), f = Vector3.Dot(d, r), c = Vector3.Dot(ray.direction, r);
            float den = dd - k * k;
            float t = den > 1e-6f ? Mathf.Max(0, (k * f - c * dd) / den) : 0;
            Vector3 q = a + d * (dd > 0 ? Mathf.Clamp01((k * t + f) / dd) : 0);
            t = Mathf.Max(0, Vector3.Dot(q - ray.origin, ray.direction));
            if ((ray.GetPoint(t) - q).magnitude <= thewires[i].radius && t < bestt)
            {
                best = i;
                bestt = t;
            }
        }
        return best;
    }

    /// <summary>
    /// Gives cable i the radius w.
    /// </summary>
    public static void setradius(int i, float w)
    {
        awire aw = thewires[i];
        aw.radius = w;
        thewires[i] = aw;
        LineRenderer lr = aw.o.GetComponent<LineRenderer>();
        lr.startWidth = lr.endWidth = 2 * w;
    }

    /// <summary>
    /// Highlights cable i: 0 none (its own colour), 1 hovered (yellow), 2 selected (green).
    /// </summary>
    public static void setropehighlight(int i, int level)
    {
        LineRenderer lr = thewires[i].o.GetComponent<LineRenderer>();
        lr.startColor = lr.endColor = level == 0 ? thewires[i].col : level == 1 ? Color.yellow : Color.green;
    }

    /// <summary>
    /// Index in thewires of the cable whose rope object is o, or -1.
    /// </summary>
    public static int getindex(GameObject o)
    {
        for (int i = 0; i < thewires.Count; i++)
            if (thewires[i].o == o)
                return i;
        return -1;
    }
}
