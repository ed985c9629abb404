using UnityEngine;

/// <summary>
/// Rotation link of a device part to another object (an angle in degrees).
/// </summary>
public class subbasicrotationex : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
