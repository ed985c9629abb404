using UnityEngine;

/// <summary>
/// Humidity sensor part of a device.
/// </summary>
public class subsensorwet : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
