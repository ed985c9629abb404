/*
 * Draws attention to UI elements. A single object is shown by moving it under the hider overlay,
 * and a group of scratch blocks by placing four hider panels around their combined screen box.
 * unhighlight undoes the single case and always hides the four panels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class highlightui : MonoBehaviour
{
    public GameObject hider;
    Transform saveparent;
    public GameObject[] hiders;
    public GameObject placeholder;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void highlight(GameObject o)
    {
    	// Skipping an object already under hider keeps saveparent from becoming hider itself;
    	// saveparent holds only one parent, so only one object can be highlighted at a time.
    	if(o.transform.parent != hider.transform)
    	{
    		hider.SetActive(true);
	    	saveparent = o.transform.parent;
	        o.transform.SetParent(hider.transform);
	    }
    }

    public void unhighlight(GameObject o)
    {
    	// A null object still clears the four panels.
    	if(o!=null)
    	{
	    	if(o.transform.parent == hider.transform)
	    	{
	    		hider.SetActive(false);
		        o.transform.SetParent(saveparent);
		    }
		}
    	hiders[0].SetActive(false);
        hiders[1].SetActive(false);
        hiders[2].SetActive(false);
        hiders[3].SetActive(false);
    }

    public void highlight(List<int> scratchblocknums)
    {
    	int i;
    	int first = 1;
    	float minaxis = 0;
    	float maxaxis = 0;
    	float minord = 0;
    	float maxord = 0;
    	// Builds the union of the blocks' screen rects; an empty list leaves every bound at 0.
    	for(i = 0; i < scratchblocknums.Count; i++)
    	{
    		iscratch._iSi blnum = iscratch.INTER.myiS._iSis[scratchblocknums[i]];
    		if(first == 1)
    		{
    			first = 0;
    			minaxis = blnum.screenpos.xMin;
    			maxaxis = blnum.screenpos.xMax;
    			minord = blnum.screenpos.yMin;
    			maxord = blnum.screenpos.yMax;
	    	}
	    	else
	    	{
	    		minaxis = Math.Min(minaxis, blnum.screenpos.xMin);
	    		maxaxis = Math.Max(maxaxis, blnum.screenpos.xMax);
	    		minord = Math.Min(minord, blnum.screenpos.yMin);
	    		maxord = Math.Max(maxord, blnum.screenpos.yMax);
		    }
    	}
        // Y bounds shift down 100 and then get 50 of padding, x bounds get 50; a box x 100..300, y
        // 200..260 becomes x 50..350, y 250..410.
        maxord += 100;
    	minord += 100;
    	minaxis -= 50;
    	maxaxis += 50;
    	minord -= 50;
    	maxord += 50;
    	// Negative y measures down from the anchor: panel 0 covers the full width above minord, 1
    	// runs from maxord to the screen bottom, and 2 and 3 fill left of minaxis and right of
    	// maxaxis between the y bounds.
    	hiders[0].SetActive(true);
    	RectTransform rthider0 = hiders[0].GetComponent<RectTransform>();
    	rthider0.anchoredPosition = new Vector2(0, -minord);
    	rthider0.sizeDelta = new Vector2(Screen.width, minord);

    	hiders[1].SetActive(true);
    	RectTransform rthider1 = hiders[1].GetComponent<RectTransform>();
    	float bottomToHilight = Screen.height - (minord + (maxord-minord));
    	rthider1.anchoredPosition = new Vector2(0, -minord - (maxord-minord) - bottomToHilight);
    	rthider1.sizeDelta = new Vector2(Screen.width, bottomToHilight);

    	hiders[2].SetActive(true);
    	RectTransform rthider2 = hiders[2].GetComponent<RectTransform>();
        rthider2.anchoredPosition = new Vector2(0, -maxord);
    	rthider2.sizeDelta = new Vector2(minaxis, maxord-minord);

    	hiders[3].SetActive(true);
    	float leftToHilight = Screen.width - (minaxis + (maxaxis-minaxis));
    	RectTransform rthider3 = hiders[3].GetComponent<RectTransform>();
    	rthider3.anchoredPosition = new Vector2(minaxis + (maxaxis-minaxis), -maxord);
    	rthider3.sizeDelta = new Vector2(leftToHilight, maxord-minord);
    }
}
