using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script for Popup Panel Script.
/// </summary>
public class PopupInformation : MonoBehaviour
{

	/// <summary>
	/// Texts to be displayed in Popup Panel.
	/// </summary>
	public string[] desc;

	/// <summary>
	/// Popup panel UI where the result value is displayed.
	/// </summary>
	public Text text; 

	/// <summary>
	/// Display the value corresponding to the enterd index in Popup panel.
	/// </summary>
	/// <param name="i">Index to Display (0 is "Panel1", 1 is "Panel2", 2 is "Panel3", 3 is "Panel4", 4 is "Panel5", 5 is "Panel6", 6 is "Panel7")</param>
	public void SetDecs(int i) 
	{
		// i must be within desc. Out of range throws IndexOutOfRangeException, and the text is
		// left unchanged.
		text.text = desc[i];
	}

}
