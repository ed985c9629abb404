using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of the 3-D cables drawn between two objects that carry a `connection`. Each cable is a
/// rope object o from start to end, with its own colour and radius. The lists are static, so every
/// part of the program sees the same cables; an index into thewires names one cable.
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
        throw new System.NotImplementedException("[main]");
    }

    /// <summary>
    /// Removes the cable whose rope object is o.
    /// </summary>
    public static void removewire(GameObject o)
    {
        throw new System.NotImplementedException("[main]");
    }

    /// <summary>
    /// Index in thewires of the cable under the ray, or -1.
    /// </summary>
    public static int GetClosestWire(Ray ray)
    {
        throw new System.NotImplementedException("[main]");
    }

    /// <summary>
    /// Highlights cable i: 0 none, 1 hovered, 2 selected.
    /// </summary>
    public static void setropehighlight(int i, int level)
    {
        throw new System.NotImplementedException("[main]");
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
