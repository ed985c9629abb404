using UnityEngine;

/// <summary>
/// Sound part of a device (a frequency played for a duration).
/// </summary>
public class sounds : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
