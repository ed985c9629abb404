using UnityEngine;

/// <summary>
/// Conveyor part of a device (a belt speed).
/// </summary>
public class conveyor : MonoBehaviour
{
    /// <summary>
    /// No Python function is registered for this part, so it adds no line to the setup code.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
    }
}
