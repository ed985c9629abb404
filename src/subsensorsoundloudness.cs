using UnityEngine;

/// <summary>
/// Loudness sensor part of a device (a value between 0 and 1).
/// </summary>
public class subsensorsoundloudness : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
