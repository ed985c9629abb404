/*
 * Runs tutorial steps over the editor UI. Most inittuto variants first close an open step and hide
 * the transition unless talsaromain.dontdisabletransition is set. They then point at a target (a
 * scratch block, a tagged button, a scene object, or nothing) with a bubble, highlight, animated
 * arrow, speaker and buttons, and return the child theevents for the caller. The static tutostat
 * is 1 while a step is open. Setting it to 2 makes the next Update call uninittuto, which undoes
 * the step and sets it to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;


public class tuto : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		waitdisplaytime = Environment.TickCount;
		displaytimecount = 0;
	}

	/// <summary>
	/// -1 means no arrow animation; otherwise this is the 0..1 progress from startarrow to
	/// endarrow.
	/// </summary>
	private float movearrow = -1.0f;

	// Update is called once per frame
	void Update()
	{
		if (tutostat == 2)
			uninittuto();
	}

	/// <summary>
	/// Starts at 0.7 so the speaker does not grow until a variant sets it to 0.
	/// </summary>
	private float speakerscale = 0.7f;

	void FixedUpdate()
	{
		// Advances 0.01 per fixed step, about 100 steps per pass, fading alpha as it goes, then
		// restarts at 0 to loop.
		if ((movearrow != -1.0f) && (movearrow < 1.0f))
		{
			movearrow += 0.01f;
			Vector2 rt = (1.0f - movearrow) * startarrow + movearrow * endarrow;
			arrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(
				rt.x,
				rt.y
				);
			Color rgb = arrow.GetComponent<Image>().color;
			arrow.GetComponent<Image>().color = new Color(rgb.r, rgb.g, rgb.b, 1.0f - movearrow);
			if (movearrow >= 1.0f)
				movearrow = 0;
		}
		// Grows the speaker from 0 back to 0.7 in steps of 0.025, about 28 fixed steps.
		if (speakerscale < 0.7)
		{
			speakerscale += 0.025f;
			speaker.transform.localScale = new Vector3(speakerscale, speakerscale, speakerscale);
		}
	}

	public void uninittuto()
	{
		// Re-enables edit zones and hides the input blocker and every highlight hider.
		iseditor.disableeditzones = false;
		interactblocker.SetActive(false);
		thehighlight.GetComponent<highlightui>().hider.SetActive(false);
		thehighlight.GetComponent<highlightui>().hiders[0].SetActive(false);
		thehighlight.GetComponent<highlightui>().hiders[1].SetActive(false);
		thehighlight.GetComponent<highlightui>().hiders[2].SetActive(false);
		thehighlight.GetComponent<highlightui>().hiders[3].SetActive(false);
		movearrow = -1.0f;
		arrow.SetActive(false);
		speaker.SetActive(false);
		if (savespeakerparent != null)
		{
			speaker.transform.SetParent(savespeakerparent);
			savespeakerparent = null;
		}
		if (savebubbleparent != null)
		{
			thebubble.transform.SetParent(savebubbleparent);
			savebubbleparent = null;
		}
		// lasto was highlighted and registered with theevents, so it is unhooked before being
		// cleared.
		if (lasto)
		{
			thehighlight.GetComponent<highlightui>().unhighlight(lasto);
			thebubble.GetComponent<bubble>().close();
			GetComponentInChildren<theevents>().removeevent(lasto);
			lasto = null;
		}
		button1.SetActive(false);
		button2.SetActive(false);
		GetComponentInChildren<theevents>().resetdel();
		tutostat = 0;
	}
	public theevents inittuto(int scratchblockid, string text, string textb1 = null, string textb2 = null)
	{
		if (!talsaromain.dontdisabletransition)
			transition.SetActive(false);
		int i;
		// Returns null and leaves all state unchanged if no block in iscratch.iSis has this id.
		for (i = 0; i < iscratch.iSis.Count; i++)
		{
			iscratch._iSi iS = iscratch.iSis[i];
			if (iS.id == scratchblockid)
				break;
		}
		if (i == iscratch.iSis.Count)
			return null;

		// Increments the pending redraw counter that the block-list overload checks before
		// proceeding.
		display.pleaseinvalidate++;

		Vector2 v = new Vector2(0, 0);
		Vector2 w = new Vector2(0, 0);
		// The matching block gets dontdraw 0 and all others 2; every entry is written back after
		// its flag is set.
		for (i = 0; i < iscratch.iSis.Count; i++)
		{
			iscratch._iSi iS = iscratch.iSis[i];
			if (iS.id == scratchblockid)
			{
				v = new Vector2(iS.screenpos.xMin, iS.screenpos.yMin);
				w = new Vector2(iS.screenpos.xMax - iS.screenpos.xMin, iS.screenpos.yMax - iS.screenpos.yMin);
				iS.dontdraw = 0;
			}
			else
				iS.dontdraw = 2;
			iscratch.iSis[i] = iS;
		}

		// The bubble opens at the block's minimum corner with the block's width and height.
		thebubble.GetComponent<bubble>().open(text, v, w);

		tutostat = 1;

		return GetComponentInChildren<theevents>();
	}
	/// <summary>
	/// Opens a step whose only visual is the interaction blocker, which uninittuto hides again.
	/// </summary>
	public void inittuto3()
	{
		if (tutostat == 1)
			uninittuto();
		if (!talsaromain.dontdisabletransition)
			transition.SetActive(false);

		tutostat = 1;
		interactblocker.SetActive(true);
	}

	public theevents inittuto2(string tagname, string text, string textb1 = null, string textb2 = null)
	{
		if (tutostat == 1)
			uninittuto();

		if (!talsaromain.dontdisabletransition)
			transition.SetActive(false);
		// If nothing carries the tag name plus "button", interaction is re-enabled and null is
		// returned before any state changes.
		GameObject go = GameObject.FindGameObjectWithTag(tagname+"button");
		if (!go)
		{
			talsaromain.pleaseenableinteract = true;
			return null;
		}

		lasto = go;

		thehighlight.GetComponent<highlightui>().highlight(go);

		GetComponentInChildren<theevents>().addevent(go);

		Vector3[] v = new Vector3[4];
		RectTransform rt = go.GetComponent<RectTransform>();
		if (rt)
		{
			rt.GetWorldCorners(v);


			// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right. So v[0] is the
			// origin, v[3]-v[0] gives the width and v[1]-v[0] the height, with y taken relative to
			// the screen height.
			Vector2 thexy = new Vector2(v[0].x, -Screen.height + v[0].y);
			Vector2 thewidthheight = new Vector2(v[3].x - v[0].x, v[1].y - v[0].y);

			arrow.SetActive(true);
			arrow.transform.rotation = Quaternion.Euler(0, 0, -90);
			// The arrow points down and moves 50 units, a third of the way across the target. For
			// example, v[0] at (200,300), a screen height of 1000 and a width of 90 give endarrow
			// (230,460) and startarrow (230,410).
			endarrow = new Vector2(thexy.x + thewidthheight.x / 3, -thexy.y - 150.0f - thewidthheight.x);
			startarrow = new Vector2(thexy.x + thewidthheight.x / 3, -thexy.y - 150.0f - thewidthheight.x - 50.0f);
			arrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(
				thexy.x + thewidthheight.x / 2,
				-thexy.y - 168.0f - thewidthheight.y
			);
			movearrow = 0;
		}

		speaker.SetActive(true);
		speaker.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		speakerscale = 0.0f;
		speakertext.GetComponent<Text>().text = text;
		// A button is shown only if its label was passed, but this variant does not set the button
		// text.
		speakergreenbutton.SetActive(!(textb1 ==null));
		speakerredbutton.SetActive(!(textb2 ==null));

		tutostat = 1;
		
		return GetComponentInChildren<theevents>();
	}
	public theevents inittuto(List<int> scratchblocknums, string text, int mode, string textb1 = null, string textb2 = null)
	{
		if (tutostat == 1)
			uninittuto();

		// Edit zones stay disabled until uninittuto.
		iseditor.disableeditzones = true;
		
		if (!talsaromain.dontdisabletransition)
			transition.SetActive(false);
		int i;
		// Returns null if scratchblocknums[0] is outside 0..Count-1.
		for (i = 0; i < iscratch.INTER.myiS._iSis.Count; i++)
		{
			if (i == scratchblocknums[0])
				break;
		}
		if (i == iscratch.INTER.myiS._iSis.Count)
			return null;

		// Throttles while redraws are pending. A backlog above 5 is capped at 5 and the count
		// restarts. Each call that finds exactly 5 counts once. Until 10 calls are counted, any
		// pending redraw returns null; for example, with the counter held at 5, calls 1 to 9
		// return null and call 10 proceeds.
		if (display.pleaseinvalidate > 5)
		{
			waitdisplaytime = Environment.TickCount+5000;
			displaytimecount = 0;
			display.pleaseinvalidate = 5;
		}
		try
		{
			Debug.Log("HIGHLIGHT:5555:" + displaytimecount.ToString() + ":" + display.pleaseinvalidate);
			if (display.pleaseinvalidate == 5)
				displaytimecount++;
			Debug.Log("HIGHLIGHT:5556:" + displaytimecount.ToString() + ":" + display.pleaseinvalidate);
			if (displaytimecount < 10)
			{
				Debug.Log("HIGHLIGHT:5557:" + displaytimecount.ToString() + ":" + display.pleaseinvalidate);
				if (display.pleaseinvalidate > 0)
				{
					 Debug.Log("HIGHLIGHT:3052");
					return null;
				}
				 Debug.Log("HIGHLIGHT:3060");
			}
		}
		catch (Exception e)
		{
			Debug.Log("HIGHLIGHT:3055");
			Debug.Log("HIGHLIGHT:307:" + e.Message);
			return null;
		}

		Vector2 v = new Vector2(0, 0);
		Vector2 w = new Vector2(0, 0);
		Vector2 x = new Vector2(0, 0);
		Vector2 y = new Vector2(0, 0);
		// Reads the rects of the first and second listed blocks, so scratchblocknums needs at
		// least two entries.
		for (i = 0; i < iscratch.INTER.myiS._iSis.Count; i++)
		{
			iscratch._iSi iS = iscratch.INTER.myiS._iSis[i];
			if (i == scratchblocknums[0])
			{
				v = new Vector2(iS.screenpos.xMin, iS.screenpos.yMin);
				w = new Vector2(iS.screenpos.xMax - iS.screenpos.xMin, iS.screenpos.yMax - iS.screenpos.yMin);
			}
			if (i == scratchblocknums[1])
			{
				x = new Vector2(iS.screenpos.xMin, iS.screenpos.yMin);
				y = new Vector2(iS.screenpos.xMax - iS.screenpos.xMin, iS.screenpos.yMax - iS.screenpos.yMin);
			}
			iscratch.INTER.myiS._iSis[i] = iS;
		}
		// If the first block's rect starts at 0,0, null is returned after the throttle above has
		// already run.
		if (v.x == 0.0f && v.y == 0.0f)
			return null;

		// Only mode 0 shows the arrow. It is tilted -45° and moves from two-thirds across the
		// first block toward two-thirds across the second.
		if (mode == 0)
		{
			arrow.SetActive(true);
			arrow.transform.rotation = Quaternion.Euler(0, 0, -45);
			startarrow = new Vector2(v.x + w.x * 2 / 3, -v.y - 168.0f);
			endarrow = new Vector2(x.x + y.x * 2 / 3, -x.y - 168.0f - y.y);
			arrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(
				v.x + w.x * 2 / 3,
				-v.y - 168.0f - w.y
				);
			movearrow = 0;
		}
		// The highlight is applied in every mode.
		thehighlight.GetComponent<highlightui>().highlight(scratchblocknums);


		speaker.SetActive(true);
		speaker.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		speakerscale = 0.0f;
		speakertext.GetComponent<Text>().text = text;
		speakergreenbutton.SetActive(!(textb1 ==null));
		speakerredbutton.SetActive(!(textb2 ==null));

		tutostat = 1;
		
		return GetComponentInChildren<theevents>();
	}

	public theevents inittuto(GameObject o, string text, string textb1 = null, string textb2 = null)
	{
		if (tutostat == 1)
			uninittuto();
		if (!talsaromain.dontdisabletransition)
			transition.SetActive(false);

		lasto = o;

		thebubble.GetComponent<bubble>().open(text, o);

		thehighlight.GetComponent<highlightui>().highlight(o);

		GetComponentInChildren<theevents>().addevent(o);
		// The buttons take the sign of the bubble's scale on each axis; for example, a bubble at
		// (-1.2, 0.8) gives (-1, 1, 1).
		float s0 = thebubble.GetComponent<bubble>()._bubble.transform.localScale.x >= 0 ? 1 : -1;
		float s1 = thebubble.GetComponent<bubble>()._bubble.transform.localScale.y >= 0 ? 1 : -1;
		float s2 = 1;

		button1.transform.localScale = new Vector3(s0, s1, s2);
		button2.transform.localScale = new Vector3(s0, s1, s2);

		// With both labels the buttons sit 50 to either side; with one label they are centred.
		if (textb1 != null && textb2 != null)
		{
			button1.GetComponent<RectTransform>().anchoredPosition = new Vector2(50.0f, 100.0f);
			button2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50.0f, 100.0f);
		}
		else
		{
			button1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, 100.0f);
			button2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, 100.0f);
		}
		// Buttons are only switched on here; uninittuto switches them off.
		if (textb1 != null)
		{
			button1.GetComponentInChildren<Text>().text = textb1;
			button1.SetActive(true);
		}
		if (textb2 != null)
		{
			button2.GetComponentInChildren<Text>().text = textb2;
			button2.SetActive(true);
		}

		tutostat = 1;

		return GetComponentInChildren<theevents>();
	}

	/// <summary>
	/// Shows the speaker and the highlight hider without any target. img 0 selects regular, 1 happy
	/// and 2 sad; any other value keeps the current sprite.
	/// </summary>
	public theevents inittuto(string text,string textb1 = null, string textb2 = null, int img = 0)
	{
		if (tutostat == 1)
			uninittuto();

		if (!talsaromain.dontdisabletransition)
			transition.SetActive(false);
		thehighlight.GetComponent<highlightui>().hider.SetActive(true);
		speaker.SetActive(true);
		speaker.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		speakerscale = 0.0f;
		switch (img)
		{
			case 0:speaker.GetComponent<Image>().sprite = regular; break;
			case 1:speaker.GetComponent<Image>().sprite = happy; break;
			case 2:speaker.GetComponent<Image>().sprite = sad; break;
		}
		
		speakertext.GetComponent<Text>().text = text;
		speakergreenbutton.SetActive(!(textb1 ==null));
		if (textb1 != null)
			speakergreenbutton.GetComponentInChildren<Text>().text = textb1;
		speakerredbutton.SetActive(!(textb2 ==null));
		if (textb2 != null)
			speakerredbutton.GetComponentInChildren<Text>().text = textb2;


		tutostat = 1;
		
		return GetComponentInChildren<theevents>();
	}

	/// <summary>
	/// Only sets request flags on talsaromain. In menu mode 0 it leaves player scratch mode and, in
	/// player mode, asks to stop the simulation, return to edit mode and exit scratch or python
	/// editing if active. Any other mode asks to quit.
	/// </summary>
	public void onquittuto()
	{
		talsaromain.pleaseenableinteract = true;
		if (talsaromainmenu.mode == 0)
		{
			talsaromain.pleaseplayerscratchmode = false;
			if (talsaromain.playermode)
			{
				talsaromain.pleasestopsim = true;
				talsaromain.pleaseseteditmode = true;
				if (talsaromain.inscratchedit)
					talsaromain.pleaseexitscratch = true;
				if (talsaromain.inpythonedit)
					talsaromain.pleaseexitpython = true;
			}
		}
		else
		{
			talsaromain.pleasequit = true;
		}
	}


	/// <summary>
	/// Shows the transition again after the init methods hid it.
	/// </summary>
	public void tutotransition()
	{
		transition.SetActive(true);
	}
	
	private GameObject lasto;
	public GameObject button1;
	public GameObject button2;
	/// <summary>
	/// Static, so it is shared by every tuto instance and read by Update.
	/// </summary>
	public static int tutostat;
	public GameObject transition;
	private Transform savebubbleparent;
	private Transform savespeakerparent;
	public GameObject arrow;
	private Vector2 startarrow;
	private Vector2 endarrow;
	public GameObject interactblocker;
	private int waitdisplaytime;
	/// <summary>
	/// Counts calls that found the redraw counter at 5, for the block-list throttle.
	/// </summary>
	private int displaytimecount;

	public GameObject thehighlight;

	public GameObject thebubble;

	public GameObject speaker;
	public GameObject speakertext;
	public GameObject speakergreenbutton;
	public GameObject speakerredbutton;
	public Sprite regular;
	public Sprite happy;
	public Sprite sad;
}
