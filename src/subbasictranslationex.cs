using UnityEngine;

/// <summary>
/// Translation link of a device part to another object (a position in cm).
/// </summary>
public class subbasictranslationex : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
