using UnityEngine;

/// <summary>
/// RGB led part of a device (red, green and blue components).
/// </summary>
public class subledrgb : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
