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
	/// Loads the scene of a statement answered by the server: its data is a scene, so it is handed
	/// to the scene editor's scene-load answer, which reads it on the next frame.
	/// </summary>
	public void doload(string data)
	{
		talsaromain.gxyz.answer8 = "*OKI*" + data;
		talsaromain.gxyz.phase8 = 3;
	}
}
