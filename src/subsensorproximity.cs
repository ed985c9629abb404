using UnityEngine;

/// <summary>
/// Proximity sensor part of a device (object detected or not).
/// </summary>
public class subsensorproximity : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
