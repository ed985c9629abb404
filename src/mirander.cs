using System.IO;
using UnityEngine;

/// <summary>
/// Local folders of the program: prefab is where downloaded asset bundles of custom objects are
/// cached.
/// </summary>
public static class mirander
{
	public static string prefab
	{
		get
		{
			string p = Path.Combine(Application.persistentDataPath, "prefabs");
			Directory.CreateDirectory(p);
			return p;
		}
	}
}
