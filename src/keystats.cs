using UnityEngine;

/// <summary>
/// State of the player's keys for this frame, one byte per key (1 down, 0 up), in the order of
/// the key option of the "when key pressed" blocks: space, up, down, right, left, a to z, 0 to 9.
/// Multi-user guests send it to the host each time it changes.
/// </summary>
public static class keystats
{
	public static byte[] keystat = new byte[41];

	static readonly KeyCode[] keys = makekeys();

	static KeyCode[] makekeys()
	{
		KeyCode[] k = new KeyCode[41];
		k[0] = KeyCode.Space;
		k[1] = KeyCode.UpArrow;
		k[2] = KeyCode.DownArrow;
		k[3] = KeyCode.RightArrow;
		k[4] = KeyCode.LeftArrow;
		for (int i = 0; i < 26; i++) k[5 + i] = KeyCode.A + i;
		for (int i = 0; i < 10; i++) k[31 + i] = KeyCode.Alpha0 + i;
		return k;
	}

	/// <summary>
	/// Reads the keyboard into keystat; called once a frame. A digit is down on the main row or
	/// on the keypad.
	/// </summary>
	public static void read()
	{
		for (int i = 0; i < keys.Length; i++)
		{
			bool down = Input.GetKey(keys[i]);
			if (i >= 31 && Input.GetKey(KeyCode.Keypad0 + (i - 31))) down = true;
			keystat[i] = (byte)(down ? 1 : 0);
		}
	}
}
