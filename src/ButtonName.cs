/*
 * Lets another script set the label of a linked UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonName : MonoBehaviour
{

	public Text buttonText;

	public void SetText(string str)
	{
		buttonText.text = str;
	}

}
