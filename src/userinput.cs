using UnityEngine;
using UnityEngine.UI;

public class userinput : MonoBehaviour
{
    public bool overdropdownscrollbar;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Wired to the scrollbar's pointer enter event, so other input code can tell when the pointer
    /// is over the dropdown's scrollbar.
    /// </summary>
    public void pointerenterdropdownscrollbar ()
    {
        overdropdownscrollbar = true;
    }

    public void pointerexitdropdownscrollbar()
    {
        overdropdownscrollbar = false;
    }
}
