/*
 * Each frame copies six wheel colliders' world poses onto their meshes, so the visible wheels
 * follow suspension and steering.
 */
using UnityEngine;

public class MeshSuspension : MonoBehaviour
{
	public WheelCollider[] wheelColliders = new WheelCollider[6]; // Les collisions des roues
	public GameObject[] wheelMeshes = new GameObject[6]; // Les mesh des roues

	void Update()
	{
		// Index i pairs collider i with mesh i, so both arrays need six entries in the same order.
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
