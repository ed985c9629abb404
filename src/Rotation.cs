/*
 * Spins its object every frame by half a degree about each axis.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
	
	private void Update()
	{
		transform.Rotate(Vector3.one * 0.5f);
	}
}
