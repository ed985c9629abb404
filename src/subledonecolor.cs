using UnityEngine;

/// <summary>
/// One colour led part of a device (on or off).
/// </summary>
public class subledonecolor : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
