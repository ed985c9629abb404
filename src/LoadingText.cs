/*
 * Writes a 0–1 progress value as a whole percentage, so 0.456 shows "46".
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingText : MonoBehaviour
{

	public Text loadingProgressText;

	public void SetProgress(float progress)
	{
		loadingProgressText.text = (progress * 100).ToString("0");
	}

}
