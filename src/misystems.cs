using RLD;
using UnityEngine;

/// <summary>
/// The library of systems the scene editor offers: the prefab list shown in the editor's prefab
/// panel (kept aside by the device editor while it runs) and the loading of a statement scene
/// sent by the server.
/// </summary>
public class misystems : MonoBehaviour
{
	public static RTPrefab[] prefabs;

	/// <summary>
	/// Loads the scene data of a statement answered by the server.
	/// </summary>
	public void doload(string data)
	{
		throw new System.NotImplementedException("[main]");
	}
}
