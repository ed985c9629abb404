using UnityEngine;

/// <summary>
/// Rotation link part of a device (an angle in degrees).
/// </summary>
public class subbasicrotation : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
