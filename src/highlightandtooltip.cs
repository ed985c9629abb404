/*
 * Shows a hover highlight and a translated tooltip for a UI element. OnPointerEnter places the
 * tooltip near the cursor and starts a timer; FixedUpdate then fades the highlight in over half a
 * second and afterwards shows the text from language.gettranslation. OnPointerExit or any mouse
 * button press hides both. The static simulate flag resets every instance and blocks pointer
 * events, while the per-instance simulateon flag starts the same hover at simulationpos without a
 * pointer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class highlightandtooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [TextAreaAttribute(3,10)]
    public string tooltip;
    public Image highlight;
    public Text tooltiptext;

    bool over = false;
    /// <summary>
    /// Millisecond TickCount when hovering started; used to time the fade.
    /// </summary>
    int overtime = 0;

    /// <summary>
    /// Set once the tooltip is fully shown, so FixedUpdate stops rewriting the color and text.
    /// </summary>
    bool oversinceawhile = false;

    public static bool simulate = false;
    /// <summary>
    /// Previous values let FixedUpdate act only on the step where a flag turns on.
    /// </summary>
    bool lastsimulate = false;

    public bool simulateon = false;
    public bool lastsimulateon = false;

    public Vector3 simulationpos;

    // Use this for initialization
    void Start ()
    {
        if (tooltiptext)
        {
            tooltiptext.enabled = false;
        }
    }

    void FixedUpdate ()
    {
        if (simulate && !lastsimulate)
        {
            oversinceawhile = false;
            over = false;
            highlight.color = new Color32(0, 0, 0, 0);
            if (tooltiptext)
            {
                tooltiptext.text = "";
                tooltiptext.enabled = false;
            }
        }
        lastsimulate = simulate;

        if (simulateon && !lastsimulateon)
        {
            tooltiptext.transform.position = new Vector3(simulationpos.x, simulationpos.y, tooltiptext.transform.position.z);
            over = true;
            overtime = System.Environment.TickCount;
        }
        lastsimulateon = simulateon;

        if (over)
        {
            bool buttondown = Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2);
            if (simulateon)
            {
                // A simulated hover is not cancelled by the user's own mouse buttons.
                buttondown = false;
            }
            if (buttondown)
            {
                oversinceawhile = false;
                over = false;
                highlight.color = new Color32(0, 0, 0, 0);
                if (tooltiptext)
                {
                    tooltiptext.text = "";
                    tooltiptext.enabled = false;
                }
            }
        }

        if (over && !oversinceawhile)
        {
            float timepassed = System.Environment.TickCount - overtime;
            timepassed /= 1000;
            if (timepassed >= 0.5f)
            {
                oversinceawhile = true;
                highlight.color = new Color32(14, 255, 185, 64);
                tooltiptext.enabled = true;
                tooltiptext.text = language.gettranslation(tooltip);
            }
            else
            {
                // Maps 0 to 0.5 s onto alpha 0 to 64, e.g. 0.25 s gives 0.25*2*64 = 32, meeting
                // the 64 used once fully shown.
                timepassed *= 2;
                timepassed *= 64;
                highlight.color = new Color32(14, 255, 185, (byte)timepassed);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(simulate)
        {
            return;
        }

        if (!tooltiptext)
        {
            return;
        }

        // Hovering with a button held does not start a tooltip.
        if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1) && !Input.GetMouseButton(2))
        {
            Vector3 mp = Input.mousePosition;
            RectTransform rt = tooltiptext.GetComponent<RectTransform>();
            // Offsets the tooltip 100 px right of and below the cursor, then keeps it half its
            // size inside the screen edges; if it still sits lower than its full height it jumps
            // to five heights, e.g. a 200x80 rect at cursor (50,120) ends at (150,400).
            float nx = mp.x + 100;
            float ny = mp.y - 100;
            if (nx < rt.rect.width / 2)
            {
                nx = rt.rect.width / 2;
            }
            if (ny< rt.rect.height / 2)
            {
                ny = rt.rect.height / 2;
            }
            if (nx > Screen.width - rt.rect.width / 2)
            {
                nx = Screen.width - rt.rect.width / 2;
            }
            if (ny > Screen.height - rt.rect.height / 2)
            {
                ny = Screen.height - rt.rect.height / 2;
            }
            if (ny < rt.rect.height)
            {
                ny = rt.rect.height * 5;
            }
            rt.transform.position = new Vector3(nx,ny);

            over = true;
            overtime = System.Environment.TickCount;

        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (simulate)
        {
            return;
        }

        oversinceawhile = false;
        over = false;
        highlight.color = new Color32(0,0,0,0);
        if (tooltiptext)
        {
            tooltiptext.text = "";
            tooltiptext.enabled = false;
        }
    }

    // Update is called once per frame
    void Update ()
    {
    }
}
