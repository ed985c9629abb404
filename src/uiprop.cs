using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Transform = UnityEngine.Transform;


/// <summary>
/// Marks a panel control with its id and property number.
/// </summary>
public class subprop : MonoBehaviour
{
    public int id;
    public int propnum;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

/// <summary>
/// One row of the property panel; IMs[0] is the colour swatch that the picker edits.
/// </summary>
public class uiprop : MonoBehaviour
{
    public Text title;
    public InputField[] IFs;
    public Toggle[] TGs;
    public Image[] IMs;
    public Dropdown[] DDs;

    public Color32 col;
    private Color32 saveColor;
    

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // Callback for when ColorPicker.Close is pressed.
    public void OnColorChanged(Color32 c)
    {
        talsarodeviceeditor.pleaseenableinteract = true ;
        col = c ;
        // The props panel is looked up four levels up the hierarchy, so the row must stay at that
        // depth.
        props g = (transform.parent.parent.parent.parent).GetComponent<props>();
        IMs[0].color = c ;
        g.oncolorchange(c,IMs[0]) ;
    }

    // Callback for when ColorPicker value is changed.
    public void OnColorChange(Color32 c)
    {
        col = c ;

        props g = (transform.parent.parent.parent.parent).GetComponent<props>();
        IMs[0].color = c ;
        g.oncolorchange(c,IMs[0]) ;

    }

    // Callback for when ColorPicker.Close is pressed.
    public void OnColorCancel()
    {
        talsarodeviceeditor.pleaseenableinteract = true ;
        // Cancel restores the colour saved when the picker opened; any exception here is
        // swallowed.
        try {
            col = saveColor ;
            IMs[0].color = col ;
            props g = (transform.parent.parent.parent.parent).GetComponent<props>();
            g.oncolorchange(col,IMs[0]) ;
        } catch (Exception e) {
            
        }
    }

    // Shows Picker for Color, color chosen will be set on the first image
    public void getcolor()
    {
        col = IMs[0].color;
        // Kept so that cancelling can restore it.
        saveColor = col;
        // Editor interaction is turned off while the picker is open; closing or cancelling turns
        // it back on.
        talsarodeviceeditor.pleasedisableinteract = true ;
        UI_ColorPicker.Display(
            saveColor,
            true /*Show Alpha */,
            false, /* enable Quantize */
            OnColorChanged,
            OnColorChange,
            OnColorCancel);
    }

    public void onbutton()
    {
        subgeometrycustom.loadgeometry() ;
    }

    public void onbutton2()
    {
        // Stores the button that was pressed so that the vignette loader can tell which control
        // asked.
        activeo = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject ;
        subbasicbody.loadvignette() ;

    }

    public static GameObject activeo ;


    public void onbutton3()
    {

        scratchinterface.edit() ;
    }

    public void onbutton4()
    {

        diagram.loadaso() ;
    }
}
