/*
 * Shows a popup bubble with text and flips it to face away from the nearer screen edges. open sets
 * the position, stores the flip signs and sets the scale near zero. FixedUpdate then grows the
 * bubble back to full size. close hides the bubble and text and returns the bubble to the parent
 * saved by the GameObject overload of open.
 */
using UnityEngine;
using UnityEngine.UI;

public class bubble : MonoBehaviour
{
    public GameObject _bubble;
    public GameObject _text;

    /// <summary>
    /// Flip signs of ±1 per axis that the growth step multiplies by _scale.
    /// </summary>
    Vector3 applyscale = new Vector3();
    /// <summary>
    /// Parent that the bubble had before it was attached to a target; it is only set by open(text,
    /// GameObject).
    /// </summary>
    Transform saveparent=null;

    public GameObject debug;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Starts at 1 so no growth runs until open resets it to 0.
    /// </summary>
    float _scale = 1;

    void FixedUpdate()
    {
        // Grows by 0.025 per fixed step, so going from 0 to full size takes about 40 steps.
        if (_scale < 1f)
        {
            _scale += 0.025f;
            _bubble.transform.localScale = new Vector3(applyscale.x * _scale, applyscale.y * _scale, 1f);
        }
    }

    public void close ()
    {
    	_bubble.GetComponent<Image>().enabled = false;
        _text.GetComponent<Text>().enabled = false;
        if (saveparent) _bubble.transform.SetParent(saveparent);
    }

    /// <summary>
    /// Turns top-left, y-down coordinates into centre-origin, y-up ones; on an 800x600 screen,
    /// (100,100) becomes (-300,200).
    /// </summary>
    Vector2 scratchpostorecttransform(Vector2 vin)
    {
        return new Vector2(
            vin.x - Screen.width/2,
            Screen.height/2 - vin.y);
    }

	public void open (string text , Vector2 pos, Vector2 size)
    {
        var anchor = GetComponent<RectTransform>();
        if (anchor)
        {
            // pos.y is measured downward from the top, so it is negated, then shifted by 168.
            anchor.anchoredPosition = new Vector2(pos.x, -pos.y-168);
            float xpos=pos.x;
            float ypos=pos.y;

            var RTbubble = _bubble.GetComponent<RectTransform>();
            float hsx,hsy;
            Vector3 scalevec=new Vector3();
            // On the left half the bubble extends rightward with sign 1, and on the right half it
            // is mirrored; hsx is half the width in both cases.
            if(xpos<Screen.width/2){hsx=size.x/2;scalevec.x=1;}
            else {scalevec.x=-1;hsx=size.x/2;}
            // pos.y greater than half the height means the lower half of the screen, which keeps
            // the y sign 1 with no vertical offset.
            if(ypos>Screen.height/2){
                        hsy=0;scalevec.y=1;
                        var RTtext = _text.GetComponent<RectTransform>();

            }
            else
            {
                        scalevec.y=-1;
                        hsy=size.y/2;
                        var RTtext = _text.GetComponent<RectTransform>();

            }

            RTbubble.anchoredPosition = new Vector2(hsx, -hsy);

            applyscale=new Vector3(scalevec.x,scalevec.y,1);
            // Starts tiny but keeps the flip signs, so the growth step expands it in the mirrored
            // direction; the text gets its full flipped scale at once.
            _bubble.transform.localScale = new Vector3(scalevec.x>=0?0.0001f:-0.0001f,scalevec.y>=0?0.0001f:-0.0001f, 1);
            _text.transform.localScale = new Vector3(scalevec.x,scalevec.y, 1);

            _bubble.GetComponent<Image>().enabled = true;
            _text.GetComponent<Text>().enabled = true;
            _text.GetComponent<Text>().text = text;
        }
        // Restarts the growth even when no RectTransform was found.
        _scale = 0;
    }

    public void open(string text , GameObject o){

    if (o)
    {
            var RT = o.GetComponent<RectTransform>();
        if (RT)
        {
            var corners = new Vector3[4];
            RT.GetWorldCorners(corners);

            // World corner 0 is bottom-left; its y is flipped to the top-origin convention open
            // expects, and width and height come from corners 3 and 1.
            var pos=new Vector2(corners[0].x,Screen.height-corners[0].y);
            var size=new Vector2(corners[3].x-corners[0].x,corners[1].y-corners[0].y);
            open(text,pos,size);
            // The parent is saved after positioning so close can put the bubble back before it is
            // attached to o.
            saveparent = _bubble.transform.parent;
            _bubble.transform.SetParent(o.transform);
        }
    }

    }
}
