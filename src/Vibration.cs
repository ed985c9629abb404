using UnityEngine;
public class Vibration : MonoBehaviour
{
	public static bool isVibration;

	/// <summary>
	/// Vibration is on by default.
	/// </summary>
	static Vibration()
	{
		isVibration = true;
	}

	/// <summary>
	/// Make the device vibrate.
	/// </summary>
	/// <param name="milliseconds">Milliseconds to vibrate.</param>
	public static void Vibrate(long milliseconds)
	{
		// Only logs the request, and only while isVibration is true.
		if (isVibration)
		{
			Debug.Log($"Vibrate {milliseconds} milliseconds.");
		}
	}

	/// <summary>
	/// Make the device vibrate with custom pattern.
	/// </summary>
	/// <param name="pattern">Custom Vibration Pattern. Pattern is an array of longs of times for which to turn the vibrator on or off.</param>
	/// <param name="repeat">Repeat from pattern index. If repeat is -1, then the pattern will not repeat.</param>
	public static void Vibrate(long[] pattern, int repeat)
	{
		// Logs one line while isVibration is true.
		if (isVibration)
		{
			Debug.Log("Vibrate pattern.");
		}
	}
}
