using UnityEngine;

/// <summary>
/// Start of the web build. talsaroacademy is set when the program runs inside the academy site:
/// the editor then hides the frame-time readout and follows the academy's rules for sessions.
/// Nothing in this build sets it, so it stays false.
/// </summary>
public class startwebgl : MonoBehaviour
{
    public static bool talsaroacademy = false;
}
