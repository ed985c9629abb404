using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Has no behaviour; it only exists as a component.
/// </summary>
public class wouldbescaled : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{

	}


	// Update is called once per frame
	void Update()
	{

	}
}
