/*
 * Every frame, moves and rotates six wheel meshes to the world pose their paired colliders report,
 * keeping the drawn wheels on the simulated suspension.
 */
using UnityEngine;

public class mars2MeshSuspension: MonoBehaviour
{
	public WheelCollider[] wheelColliders = new WheelCollider[6]; // Les collisions des roues
	public GameObject[] wheelMeshes = new GameObject[6]; // Les mesh des roues

	void Update()
	{
		// The loop bound is fixed at six rather than taken from the array lengths.
		for (int i = 0; i < 6; i++)
		{
			GetWheelMesh(wheelColliders[i], wheelMeshes[i]);
		}
	}

	void GetWheelMesh(WheelCollider collider, GameObject mesh)
	{
		Vector3 position;
		Quaternion rotation;

		collider.GetWorldPose(out position, out rotation);
		mesh.transform.position = position;
		mesh.transform.rotation = rotation;
	}
}
