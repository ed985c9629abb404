// Stand-in for the third-party circuit-board multimeter screen asset: holds what the code sets and gives back the reading it shows.
using UnityEngine;

/// <summary>
/// A four-digit seven-segment screen: the digits, how many of them follow the decimal point and a
/// minus sign. ShownText is the reading as the screen shows it, e.g. "1234", 2 and true give "-12.34".
/// </summary>
public class CircuitboardMultimeterScreen : MonoBehaviour
{
    public string DisplayDigits = "0000";
    public int DecimalPositions;
    public bool NegativeValue;

    public string ShownText
    {
        get
        {
            string digits = DisplayDigits ?? "";
            if (DecimalPositions > 0 && DecimalPositions < digits.Length)
                digits = digits.Substring(0, digits.Length - DecimalPositions) + "." + digits.Substring(digits.Length - DecimalPositions);
            return (NegativeValue ? "-" : "") + digits;
        }
    }
}
