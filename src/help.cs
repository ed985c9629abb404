/*
 * Runs the help panel, its external links and a step-by-step tutorial. FixedUpdate pulses the help
 * button's alpha, spins the help circle, moves the tutorial arrow and, in tutorial phase 1, drives
 * the scene editor button's tooltip simulation. tuto starts the tutorial after a confirmation,
 * continuetuto steps through tutopanel, and stoptuto ends it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class help : MonoBehaviour
{
	public GameObject helpbuttonobj;
	public GameObject helppanelobj;
	public GameObject helpcircle;
	public GameObject sceneeditormainmenubutton;
	public highlightandtooltip sceneeditormainmenubuttonhltooltip;
	public GameObject tutoarrow;
	/// <summary>
	/// Arrow move state set by movearrow and used by FixedUpdate; times are Environment.TickCount
	/// milliseconds.
	/// </summary>
	bool pleasemovearrow;
	Vector3 movearrowstart;
	Vector3 movearrowend;
	int arrowmovestarttime;
	int arrowmoveendttime;

	Button helpbutton;
	/// <summary>
	/// a is the help button's pulsing alpha and sa its direction, 0 rising and 1 falling.
	/// </summary>
	float a;
	float sa;

	/// <summary>
	/// Static, so every instance shares these; tutomode 1 means the tutorial runs and tutophase
	/// indexes tutopanel.
	/// </summary>
	public static int tutomode;
	public static int tutophase;
	public GameObject[] tutopanel;

	// Start is called before the first frame update
	void Start()
    {
        // The help button is shown only for the "fr" language with talsaromainmenu.mode 0.
        // Otherwise it stays as set in the scene.
        if(helpbuttonobj && language.newlang=="fr" && talsaromainmenu.mode == 0)
        {
        	helpbuttonobj.SetActive(true);
        	helpbutton = helpbuttonobj.GetComponent<Button>();
        }
    }

    /// <summary>
    /// Starts a linear move from the arrow's current position to dest; a duration of 5 gives a 5000
    /// ms window.
    /// </summary>
    void movearrow(GameObject dest, float duration)
    {
    	tutoarrow.SetActive(true);
    	movearrowstart = tutoarrow.transform.position;
    	movearrowend = dest.transform.position;
    	pleasemovearrow = true;
    	arrowmovestarttime = System.Environment.TickCount;
    	arrowmoveendttime = arrowmovestarttime + (int)(duration * 1000);
    }

    void FixedUpdate()
    {
    	if(pleasemovearrow)
    	{
    		// 2500 ms into a 5000 ms move gives 0.5, placing the arrow halfway with its z kept; at
    		// 1 the flag clears and the arrow stays at its last step.
    		int dura = arrowmoveendttime - arrowmovestarttime;
    		float prog = System.Environment.TickCount - arrowmovestarttime;
    		prog = prog / dura;
    		if(prog >= 1)
    		{
    			pleasemovearrow = false;
    		}
    		else
    		{
    			float X = movearrowstart.x + (movearrowend.x - movearrowstart.x) * prog;
    			float Y = movearrowstart.y + (movearrowend.y - movearrowstart.y) * prog;
    			tutoarrow.transform.position = new Vector3(X, Y, tutoarrow.transform.position.z);
			}
    	}

    	// Alpha rises by 0.03 per step until it reaches 1, then falls until it reaches 0.1, and
    	// repeats.
    	if (sa == 0) 
	    {
	      a += 0.03f;
	      if (a >= 1f) 
	      {
	        sa = 1f;
	      }
	    }
	    else
	    {
	      a -= 0.03f;
	      if(a <= 0.1f) 
	      {
	        sa = 0f;
	      }
	    }

    	if (helpcircle) 
	    {
	        helpcircle.transform.Rotate(0f, 0f, 1);
	    }

	    if(helpbuttonobj.activeSelf)
	    	helpbutton.image.color = new Color(1, 1, 1, a);

	    // Once the arrow has stopped in phase 1, the scene editor button's tooltip is shown at
	    // that button's position.
	    if(tutomode == 1)
	    {
	    	if(tutophase == 1)
	    	{
	    		highlightandtooltip.simulate = true;
	    		if(!pleasemovearrow)
	    		{
	    			sceneeditormainmenubuttonhltooltip.simulateon = true;
	    			sceneeditormainmenubuttonhltooltip.simulationpos = new Vector3(sceneeditormainmenubutton.transform.position.x, sceneeditormainmenubutton.transform.position.y, sceneeditormainmenubutton.transform.position.z);
	    		}
	    	}
	    }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void onhelpbutton()
    {
      helppanelobj.SetActive(true);
    }  
    
    public void onhelpquitbutton()
    {
      helppanelobj.SetActive(false);
    }

    public void onopenmanual()
    {
    	Application.OpenURL("http://vendor.example/mirdoc/Manuel%20talsaro.pdf");
    }

    public void gotoforum()
    {
    	Application.OpenURL("https://forum.example/");
    }

    public void contactirai()
    {
    	Application.OpenURL("mailto:contact@company.example");
    }

    public void seevideos()
    {
    	Application.OpenURL("https://www.youtube.com/watch?v=6g-dHlJrTP0&list=PLHlYmTo8fUg5V4-r3tcjzq-2wqwhRtZlo");
    }

    public void tuto()
    {
    	// Only the confirm action starts the tutorial, at mode 1 and phase 0, with the help button
    	// hidden.
    	EasyMessageBox.Show($"{language.gettranslation("Le tutoriel interactif va commencer")}", endstr:language.gettranslation("Super, allons-y"), 
    		endAction:()=>
	      	{
		        helppanelobj.SetActive(false);
		        tutomode = 1;
		        tutophase = 0;
		        tutopanel[tutophase].SetActive(true);
		        helpbuttonobj.SetActive(false);
	      	},
	      	canstr:language.gettranslation("Non, finalement j'ai changé d'avis"));
    }

    /// <summary>
    /// tutophase is left as it is here; tuto resets it.
    /// </summary>
    public void stoptuto()
    {
    	tutomode = 0;
    	highlightandtooltip.simulate = false;
		tutopanel[tutophase].SetActive(false);
		helpbuttonobj.SetActive(true);
    }

    public void continuetuto()
    {
    	// tutopanel needs an entry at the new index; reaching phase 1 sends the arrow to the scene
    	// editor button over 5 seconds.
    	tutopanel[tutophase++].SetActive(false);
    	tutopanel[tutophase].SetActive(true);
    	if(tutophase == 1)
    	{
    		movearrow(sceneeditormainmenubutton, 5);
    	}
    }

    void OnGUI()
    {
    }
}
