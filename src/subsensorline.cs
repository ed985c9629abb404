using UnityEngine;

/// <summary>
/// Line sensor part of a device (line detected or not).
/// </summary>
public class subsensorline : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
