using UnityEngine;

/// <summary>
/// Temperature sensor part of a device.
/// </summary>
public class subsensortemperature : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
