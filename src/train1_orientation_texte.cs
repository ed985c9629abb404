/*
 * At Start, shows the French label if language.newlang is "fr" and the English one otherwise; on
 * every frame the object turns to face the main camera.
 */
using UnityEngine;

public class train1_orientation_texte : MonoBehaviour
{
    public GameObject textefr;
    public GameObject texteen;
    void Start()
    {
        if (language.newlang == "fr"){
            textefr.SetActive(true);
            texteen.SetActive(false);
        }
        else
        {
            texteen.SetActive(true);
            textefr.SetActive(false);
        }
    }

    private void Update()
    {
        transform.LookAt(Camera.main.transform.position);
    }
}
