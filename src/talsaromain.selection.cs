/*
 * Keeps the editor and player-mode object selection in step with the object panel, the program
 * controls and the toolbox. OnSelectionChanged is the entry point: it copies the gizmo selection
 * into selectedObjects and normalises it with cleanselection or cleanselectionplayermode. It then
 * shows gizmos, borrows the selected object's ios panel and calls refreshpanelobject and
 * refreshobjecttoolbox. The static program helpers check the interpretor component before ipython
 * and return -1 when either is missing. The toolbox write-back methods parse text fields with
 * customCulture, convert them through fromdist or frommass according to unity, and share the
 * dontgetfromotb flag so that values written by code are not read back. OnGUI draws remote client
 * labels and a frame-time line on every GUI pass.
 */
using System;
using System.Collections.Generic;



using UnityEngine;

using UnityEngine.EventSystems;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

using TMPro;




using System.Globalization;


using System.Runtime.CompilerServices;


using System.Linq;


using System.Security.Cryptography;



using RLD;





using ICSharpCode.SharpZipLib.Zip;


public partial class talsaromain : MonoBehaviour // ##########################################
{


    /// <summary>
    /// Builds a texture of the given size with every pixel set to one colour. The fill array needs
    /// width*height entries, for example 4 for the 2x2 textures used as box backgrounds. Apply
    /// uploads the pixels so the texture can be drawn.
    /// </summary>
    public static Texture2D MakeTex(int width, int height, Color col)
    {
        Color[] pix = new Color[width * height];
        for (int i = 0; i < pix.Length; i++)
            pix[i] = col;
        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();
        return result;
    }
    
    /// <summary>
    /// Draws an on-screen label above each remote client and a timing line along the top edge.
    /// Unity can call this several times per frame, so the label styles are created once and then
    /// cached in fields.
    /// </summary>
    void OnGUI()
    {

        // Client view: labels come from the remoteclientms arrays, which are all indexed by the
        // same i, so each must be at least as long as remoteclientms. Entries with a negative
        // client number are skipped.
        if (multiuserclientconnected == 5)
        {
            if((Camera.main!=null)&&(remoteclientms!=null))
                for (int i=0;i<remoteclientms.Length; i++)
                    if (remotemsclientsclient[i]>=0)
                    {
                        // Status 0 gets a grey "not connected" box showing the client number plus
                        // one. Statuses 1, 3 and 4 get a teal box with the display name. Any other
                        // status draws nothing.
                        switch(remotemsclientstatus[i])
                        {
                            case 0:
                                if (remotenotconnectedstyle==null)
                                {
                                    remotenotconnectedstyle = new GUIStyle(GUI.skin.box);
                                    remotenotconnectedstyle.normal.background = MakeTex(2, 2,new Color(0.5f,0.5f,0.5f,0.5f));
                                    }
                                // Any exception here is swallowed, so a label that fails to draw
                                // is skipped for this pass only and the other clients still get
                                // theirs.
                                try
                                {
                                    Vector3 pos = Camera.main.WorldToScreenPoint(remoteclientms[i].gameObject.transform.position);
                                    GUI.contentColor = Color.white;
                                    // WorldToScreenPoint measures y from the bottom of the screen,
                                    // while GUI rectangles measure it from the top, so y is
                                    // flipped with Screen.height - pos.y.
                                    GUI.Box(new Rect(pos.x, Screen.height - pos.y, 100, 30), (1+remotemsclientsclient[i]).ToString()+" "+language.gettranslation("Non connecté"), remotenotconnectedstyle);
                                }
                                catch (Exception)
                                {
                                }
                                break;

                            // Statuses 1, 3 and 4 share one style and show the display name
                            // instead of the number.
                            case 1:
                            case 3:
                            case 4:
                                if (remoteconnectedstyle == null)
                                {
                                    remoteconnectedstyle = new GUIStyle(GUI.skin.box);
                                    remoteconnectedstyle.normal.background = MakeTex(2, 2, new Color(0.0f, 0.5f, 0.5f, 0.5f));
                                }
                                try
                                {
                                    Vector3 pos = Camera.main.WorldToScreenPoint(remoteclientms[i].gameObject.transform.position);
                                    GUI.contentColor = Color.white;
                                    GUI.Box(new Rect(pos.x, Screen.height - pos.y, 100, 30), remoteclientmsdisplayname[i], remoteconnectedstyle);
                                }
                                catch (Exception)
                                {
                                }
                                break;

                        }

                    }

        }


        // Session-owner view: this is the same labelling as above, but it reads the remotems
        // arrays and is skipped while interaction is disabled. This block has no try/catch, so an
        // exception here ends the rest of OnGUI for this pass.
        if ((isremotesession==6)&&(!interactdisabled))
        {
            if (Camera.main != null)
                for (int i=0;i<remotemsclients.Length;i++)
                    if (remotemsclients[i] >= 0)
                    {
                        switch (remotemsstatus[i])
                        {
                            case 0:
                                if (remotenotconnectedstyle==null)
                                {
                                    remotenotconnectedstyle = new GUIStyle(GUI.skin.box);
                                    remotenotconnectedstyle.normal.background = MakeTex(2, 2, new Color(0.5f, 0.5f, 0.5f, 0.5f));
                                }
                                {
                                    Vector3 pos = Camera.main.WorldToScreenPoint(remotems[i].gameObject.transform.position);
                                    GUI.contentColor = Color.white;
                                    GUI.Box(new Rect(pos.x, Screen.height - pos.y, 100, 30), (1+remotemsclients[i]).ToString() + " " + language.gettranslation("Non connecté"), remotenotconnectedstyle);
                                }
                                break;

                            case 1:
                            case 3:
                            case 4:
                                if (remoteconnectedstyle == null)
                                {
                                    remoteconnectedstyle = new GUIStyle(GUI.skin.box);
                                    remoteconnectedstyle.normal.background = MakeTex(2, 2, new Color(0f, 0.5f, 0.5f, 0.5f));
                                }
                                {
                                    Vector3 pos = Camera.main.WorldToScreenPoint(remotems[i].gameObject.transform.position);
                                    GUI.contentColor = Color.white;
                                    GUI.Box(new Rect(pos.x, Screen.height - pos.y, 100, 30), remotemsdisplayname[i], remoteconnectedstyle);
                                }
                                break;

                        }
                    }
        }



        // The text height scales with the screen. With h = 1080, the integer maths gives a rect
        // 2160/100 = 21 pixels high and a font size of 2160/200 = 10.
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();



        Rect rect = new Rect(0, 0, w, h * 2 / 100);

        style.alignment = TextAnchor.UpperLeft;

        style.fontSize = h * 2 / 200;

        style.normal.textColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

        // deltaTime is a field kept elsewhere. For example, deltaTime = 0.02 gives "20.0 ms (50
        // fps)".
        float msec = deltaTime * 1000.0f;

        float fps = 1.0f / deltaTime;

        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);


        // When connected as a multiuser client, the latency value is appended to the same line.
        if (multiuserclientconnected == 5)
            text = text + " remote latency (ms): " + remoteclientdeltatime.ToString();

        // Heap size in whole megabytes, read without forcing a collection. If it rises more than 2
        // above the last value, for example from 100 to 103, collectcount is set to 20.
        int newmaxheap = (int) (GC.GetTotalMemory(false) / 1000000);
        if (newmaxheap > maxheap + 2)
            collectcount = 20;
        // For each of the next 20 passes, ncollect is incremented and the heap is read again.
        // Either way, maxheap always ends the pass holding the latest reading.
        if (collectcount>0)
        {
            collectcount--;
            ncollect++;
            maxheap=(int)(GC.GetTotalMemory(false)/1000000);
            newmaxheap = maxheap;
        }

        maxheap = newmaxheap;

        GUI.Label(rect, text, style);

    }



    // ###################################################################################################################################



    void endchange(RLD.Gizmo gizmo, int handleId)

    {

        // Called when a gizmo drag ends. Only while the simulation is stopped does each selected
        // msystem store its current state as its initial state, and setchanged is called once per
        // such object.
        if (!Physics.autoSimulation)

            for (int o = 0; o < selectedObjects.Count; o++)

            {

                msystem m = selectedObjects[o].GetComponent<msystem>();

                if (m)

                {

                    setchanged();

                    m.saveinitial();

                }



            }



    }



    /// <summary>
    /// Called during a gizmo drag. It refreshes the toolbox fields live, but only when exactly one
    /// object is selected, because the toolbox shows a single object.
    /// </summary>
    void change(RLD.Gizmo gizmo, int handleId)

    {

        if (selectedObjects.Count == 1)

            refreshobjecttoolbox(selectedObjects[0]);



    }



    /// <summary>
    /// Counts the objects in the list whose transform has no parent, which means the root objects
    /// of the scene hierarchy.
    /// </summary>
    int howmanyparents(List<GameObject> objs)

    {

        int count = 0;

        for (int i = 0; i < objs.Count; i++)

            if (objs[i].transform.parent == null)

                count++;



        return count;

    }



    /// <summary>
    /// Normalises the editor selection so that every entry is an msystem. It walks backwards so
    /// that RemoveAt never shifts an entry that has not been visited yet.
    /// </summary>
    void cleanselection()

    {

        int i;



        int models2select = 0;

        for (i = selectedObjects.Count - 1; i >= 0; i--)

        {

            msystem m = selectedObjects[i].GetComponent<msystem>();

            // An msubsystem entry is replaced in place by its parent, repeatedly, until an msystem
            // is reached. Each step counts as one model that must be reselected. This requires
            // every msubsystem to have a parent transform.
            while ((selectedObjects[i] != null) && (m == null) && (selectedObjects[i].GetComponent<msubsystem>()))

            {

                selectedObjects[i] = selectedObjects[i].transform.parent.gameObject;

                m = selectedObjects[i].GetComponent<msystem>();

                models2select++;

            }



            // Anything that did not end up on an msystem is dropped from the selection.
            if (!selectedObjects[i].GetComponent<msystem>())

            {

                selectedObjects.RemoveAt(i);

            }

        }





        // When entries were swapped for their parents, the selection shown by the gizmo no longer
        // matches this list, so a reselect is requested.
        if (models2select > 0)

        {

            pleasereselect = true;



        }



    }



    /// <summary>
    /// Player-mode version of cleanselection. It also drops any msystem the player may not select
    /// or that has no ios panel.
    /// </summary>
    void cleanselectionplayermode()

    {

        int i;



        int models2select = 0;

        for (i = selectedObjects.Count - 1; i >= 0; i--)

        {

            msystem m = selectedObjects[i].GetComponent<msystem>();

            while ((selectedObjects[i] != null) && (m == null) && (selectedObjects[i].GetComponent<msubsystem>()))

            {

                models2select++;

                selectedObjects[i] = selectedObjects[i].transform.parent.gameObject;

                m = selectedObjects[i].GetComponent<msystem>();

            }



            // The removal covers three cases: no msystem was found, the msystem disallows player
            // selection, or it has no ios object.
            if ((m == null) || (!m.playercanselect) || (m.ios == null))

                selectedObjects.RemoveAt(i);





        }





        if (models2select > 0)

        {

            pleasereselect = true;



        }





    }





    /// <summary>
    /// Handles a change of the gizmo selection. Player mode takes the first branch and always
    /// returns from it. Editor mode follows after that.
    /// </summary>
    void OnSelectionChanged(ObjectSelectionChangedEventArgs args)
    {

        if (playermode)
        {

            // The camera is detached first. It is attached again further down only if the new
            // single selection allows it.
            Camera.main.transform.SetParent(null);



            // Gizmos are shown only for a single msystem whose playercanmove is set, and then in
            // translate mode. Every other selection hides them.
            if ((RTObjectSelection.Get.SelectedObjects.Count!=1) || (RTObjectSelection.Get.SelectedObjects[0].GetComponent<msystem>() == null))

                hidegizmos();



            else

            {

                if(!(RTObjectSelection.Get.SelectedObjects[0].GetComponent<msystem>().playercanmove))

                    hidegizmos();



                else translate();

            }



            

            panelobject.SetActive(false);

            objecttoolbox.SetActive(false);



            if (inios)

                exitios();



            // The Python editor is open and the user picked a different single object. The editor
            // is closed, the mode buttons are hidden, and the method returns with a reselect
            // request, so this handler runs again on the next selection pass.
            if ((inpythonedit) && (selectedObjects.Count == 1) && (RTObjectSelection.Get.SelectedObjects.Count == 1) && (selectedObjects[0] != RTObjectSelection.Get.SelectedObjects[0]))

            {

                exitpython();

                pmanualmode.transform.parent.gameObject.SetActive(false);

                pscratchmode.transform.parent.gameObject.SetActive(false);

                ppythonmode.transform.parent.gameObject.SetActive(false);

                pmanualmode2.transform.parent.gameObject.SetActive(false);

                pscratchmode2.transform.parent.gameObject.SetActive(false);

                ppythonmode2.transform.parent.gameObject.SetActive(false);





                // The split goal (0.5 when a mode panel is visible, 0.01 otherwise) is only
                // applied automatically while the user has not moved the split by hand.
                if ((pmanualmode.transform.parent.gameObject.activeSelf || pscratchmode.transform.parent.gameObject.activeSelf || ppythonmode.transform.parent.gameObject.activeSelf))

                {

                    if (!splithasbeenchangedmanually)

                    {

                        autosplit = true;

                        setsplitgoal = 0.5f;



                    }

                }

                else

                {

                    if (!splithasbeenchangedmanually)

                    {

                        autosplit = true;

                        setsplitgoal = 0.01f;



                    }



                    pleasereselect = true;

                    return;



                }



            }



            // The gizmo's selection becomes the working list and is then filtered for player mode.
            selectedObjects = RTObjectSelection.Get.SelectedObjects;



            int prevcount = selectedObjects.Count;

            cleanselectionplayermode();

            // The count changes only when entries were removed. Parent swaps keep the count the
            // same but already set pleasereselect inside cleanselectionplayermode.
            if (prevcount != selectedObjects.Count) // we had a subsystem selected





            {

                pleasereselect = true;

                return;

            }



            if (selectedObjects.Count == 1)

            {

                msystem m = selectedObjects[0].GetComponent<msystem>();



                // The camera follows the object only while the simulation is running and the
                // object allows it.
                if (m.playercanattachcamera && Physics.autoSimulation)

                    Camera.main.transform.SetParent(m.gameObject.transform);



                // Scratch is chosen when it is allowed and the object does not hold a Python
                // program. It is only scheduled through pleaseplayerscratchmode if more than 3000
                // ms have passed since playermodemanualtime. Python is the next choice, and manual
                // mode is the fallback.
                if ((m.playercanusescratch) && (hasprogram(selectedObjects[0]) != 2))

                {

                    if (System.Environment.TickCount - playermodemanualtime > 3000)

                    {

                        playerscratchmodetime = System.Environment.TickCount;

                        pleaseplayerscratchmode = true;

                    }

                }

                else

                if (m.playercanusepython)

                {

                    // Python mode is entered only once. This avoids reopening the editor when it
                    // is already open for play.
                    if ((!inpythonedit) && (!inpythonplayermode))

                    {

                        playerpythonmode();

                        python();

                    }

                }

                else

                {

                    playermanualmode();

                }



                // Two sets of mode buttons are kept in step. Manual needs an ios panel and no
                // multiuser client connection. Scratch is hidden when the object holds a Python
                // program (hasprogram returns 2), and Python is hidden when it holds a Scratch
                // program (hasprogram returns 1).
                pmanualmode.transform.parent.gameObject.SetActive((multiuserclientconnected == 0) && (m.ios != null));

                pscratchmode.transform.parent.gameObject.SetActive(m.playercanusescratch && (hasprogram(selectedObjects[0]) != 2));

                ppythonmode.transform.parent.gameObject.SetActive(m.playercanusepython && (hasprogram(selectedObjects[0]) != 1));

                pmanualmode2.transform.parent.gameObject.SetActive((multiuserclientconnected == 0) && (m.ios != null));

                pscratchmode2.transform.parent.gameObject.SetActive(m.playercanusescratch && (hasprogram(selectedObjects[0]) != 2));

                ppythonmode2.transform.parent.gameObject.SetActive(m.playercanusepython && (hasprogram(selectedObjects[0]) != 1));





            }



            else

            {

                // With no selection or several objects selected, both editors are closed and all
                // mode buttons are hidden.
                if (inscratchedit)

                    exitscratch();

                if (inpythonedit)

                    exitpython();



                pmanualmode.transform.parent.gameObject.SetActive(false);

                pscratchmode.transform.parent.gameObject.SetActive(false);

                ppythonmode.transform.parent.gameObject.SetActive(false);

                pmanualmode2.transform.parent.gameObject.SetActive(false);

                pscratchmode2.transform.parent.gameObject.SetActive(false);

                ppythonmode2.transform.parent.gameObject.SetActive(false);



            }





            // With a visible mode button and a single object that can use Python or Scratch, the
            // split goal is 0.5. Otherwise it is 0.01. In both cases this holds only while the
            // split has not been moved by hand.
            if ((pmanualmode.transform.parent.gameObject.activeSelf || pscratchmode.transform.parent.gameObject.activeSelf || ppythonmode.transform.parent.gameObject.activeSelf))

            {

                if ((!splithasbeenchangedmanually)&&(selectedObjects.Count==1))

                {

                    msystem m = selectedObjects[0].GetComponent<msystem>();

                    if ((m.playercanusepython) || (m.playercanusescratch))

                    {

                        autosplit = true;

                        setsplitgoal = 0.5f;



                    }

                }

            }

            else

            {

                if (!splithasbeenchangedmanually)

                {

                    autosplit = true;

                    setsplitgoal = 0.01f;



                }





            }



            return;

        }



        // Editor mode: nothing reacts to selection while interaction is disabled.
        if (interactdisabled)
            return;



        // The previous list is kept before the gizmo selection replaces it and is cleaned down to
        // msystems.
        lastselectedObjects = selectedObjects;

        selectedObjects = RTObjectSelection.Get.SelectedObjects;



        cleanselection();





        // The ios panel borrowed for the previous selection is handed back. Monitoring is turned
        // off, the panel returns to its original parent and it is hidden. This must happen before
        // a new panel is borrowed, so that the tab never holds two panels and every panel goes
        // back to its owner.
        if (savemsystem)

        {

            savemsystem.GetComponent<msystem>().monitoredios = false;

            savemsystem = null;

        }





        if ((saveioschild) && (saveiosparent))

        {

                saveioschild.transform.SetParent(saveiosparent.transform);

        }



        if (saveioschild)

        {

            saveioschild.SetActive(false);

            saveioschild = null;

        }



        // An empty selection hides the gizmos. Any other selection uses the universal gizmo.
        if (selectedObjects.Count == 0)

            hidegizmos();





        else

        {

            universal();

        }



        if (selectedObjects.Count > 0) // at least one object selected

        {

            panelobject.SetActive(true);

            refreshpanelobject(selectedObjects);



            if (selectedObjects.Count == 1)

            {

                msystem m = selectedObjects[0].GetComponent<msystem>();

                // The single object is remembered so that its ios panel can be returned on the
                // next selection change.
                savemsystem = selectedObjects[0];

                if ((m) && (m.ios))

                {

                    saveioschild = m.ios;



                    // The ios panel's current parent is saved, and the panel is moved into the
                    // fourth object tab at the tab's origin. The tab button is shown only when
                    // such a panel exists.
                    saveiosparent = m.ios.transform.parent.transform.gameObject;

                    m.ios.transform.SetParent(objecttabs[3].transform);

                    m.ios.SetActive(true);



                    m.ios.GetComponent<RectTransform>().localPosition = new Vector3(0, 0);

                    ((objecttabsbuttons[3] as Button).gameObject as GameObject).SetActive(true);

                    m.monitoredios = true;

                }

                else

                    ((objecttabsbuttons[3] as Button).gameObject as GameObject).SetActive(false);



                objecttoolbox.SetActive(true);

                refreshobjecttoolbox(selectedObjects[0]);



            }



            else // more than one selected

            {

                // The toolbox edits one object at a time, so it is hidden when several objects are
                // selected.
                objecttoolbox.SetActive(false);



            }





        }



        else

        {

            panelobject.SetActive(false);

            objecttoolbox.SetActive(false);

        }

    }



    /// <summary>
    /// Opens the editor that matches the dropdown: 1 opens Scratch and 2 opens Python. Value 0
    /// opens nothing.
    /// </summary>
    public void editprog()

    {

        if (progdropdown.value == 1)

            scratch();

        else

        if (progdropdown.value == 2)
            python();

    }



    /// <summary>
    /// The edit button is visible only when the dropdown names a program kind, that is, when its
    /// value is not 0.
    /// </summary>
    public void progmodechange()

    {

        if (progdropdown.value == 0)

        {

            progeditbutton.SetActive(false);

        }

        else

        {

            progeditbutton.SetActive(true);

        }



    }

    /// <summary>
    /// Reports which program an object holds: -1 if either program component is missing, 1 for
    /// Scratch, 2 for Python, 0 for none. Scratch is checked first.
    /// </summary>
    public static int hasprogram(GameObject o)

    {

        interpretor i = o.GetComponent<interpretor>();

        ipython p = o.GetComponent<ipython>();



        if ((!i) || (!p))

            return -1;





        if (i.hasprogram())

        {

            // When a Scratch program exists, the Python text is cleared. This side effect means an
            // object never reports both kinds.
            p.prog = "";

            return 1; //scratch program

        }



        if (p.hasprogram())

            return 2; // python



        

        return 0; // none

    }



    /// <summary>
    /// Starts whichever program the object holds, with Scratch taking precedence. It returns 0
    /// whether or not anything ran, and -1 only when a program component is missing.
    /// </summary>
    public static int runanyprogram(GameObject o)

    {

        interpretor i = o.GetComponent<interpretor>();

        ipython p = o.GetComponent<ipython>();



        if ((!i) || (!p))

            return -1;



        if (i.hasprogram())

            i.run();

        else

        if (p.hasprogram())

            p.run();



        return 0;

    }



    /// <summary>
    /// Stops whichever program the object holds, using the same precedence and return values as
    /// runanyprogram.
    /// </summary>
    public static int stopanyprogram(GameObject o)

    {

        interpretor i = o.GetComponent<interpretor>();

        ipython p = o.GetComponent<ipython>();



        if ((!i) || (!p))

            return -1;



        if (i.hasprogram())

            i.stop();

        else

        if (p.hasprogram())

            p.stop();



        return 0;

    }

    /// <summary>
    /// Restarts the held program by stopping it and then running it again. The precedence and
    /// return values are the same as runanyprogram.
    /// </summary>
    public static int restartranyprogram(GameObject o)

    {

        interpretor i = o.GetComponent<interpretor>();

        ipython p = o.GetComponent<ipython>();



        if ((!i) || (!p))

            return -1;



        if (i.hasprogram())

        {

            i.stop();

            i.run();

        }

        else

        if (p.hasprogram())

        {

            p.stop();

            p.run();

        }



        return 0;

    }



    /// <summary>
    /// Reports which program is currently running, with the same codes as hasprogram.
    /// </summary>
    public static int hasruningprogram(GameObject o)

    {

        interpretor i = o.GetComponent<interpretor>();

        ipython p = o.GetComponent<ipython>();



        if ((!i) || (!p))

            return -1;



        // In player mode with a multiuser connection, the local interpreters are not consulted.
        // While playmodeisrun is set, any held program counts as running. This path goes through
        // hasprogram and so shares its side effect.
        if (playermode && (multiuserclientconnected > 0))

        {

            if (playmodeisrun == false)

                return 0;

            return (hasprogram(o));



        }



        if (i && i.isrunning())

            return 1; //scratch program



        if (p && p.isrunning())

            return 2; // python



        return 0; // none

    }



    /// <summary>
    /// Updates the object panel for the given objects: the clone button, the name, and the program
    /// controls for that selection.
    /// </summary>
    public void refreshpanelobject(List<GameObject> objs)

    {



        // While the simulation runs, the clone button is hidden if any selected object contains a
        // diagram, and otherwise keeps its current state. While stopped, it is shown.
        if (Physics.autoSimulation)

        {

            for (int i = 0; i < selectedObjects.Count; i++)

                if (selectedObjects[i].GetComponentInChildren<diagram>())

                {

                    clonebutton.SetActive(false);

                    break;



                }



        }



        else

            clonebutton.SetActive(true);



        if (objs == null || objs.Count < 1)

            return;



        msystem first = null;



        // A failure while reading the first object, for example when it has been destroyed, leaves
        // the panel as it is.
        try

        {

            first = objs[0].GetComponent<msystem>();

        }

        catch

        {



            return;

        }



        if (first == null)

            return;



        bool cansametypeeditor = true;



        bool canhavepython = true;

        bool canhavescratch = true;



        int nrunning = 0;
        int nnotrunning = 0;





        string typename = first.internalname;





        // A single object shows its display name. A multiple selection shows only how many objects
        // are selected.
        if (objs.Count == 1)

            panelobjectname.text = first.displayname;

        else

            panelobjectname.text = objs.Count.ToString();



        // The shared program editor stays possible only if every object has both program
        // components and an msystem of the same internalname as the first. canhavescratch stays
        // true only if all of them hold Scratch programs, and canhavepython only if all hold
        // Python. nrunning and nnotrunning count running and idle objects.
        for (int i = 0; i < objs.Count; i++)

        {

            msystem om = objs[i].GetComponent<msystem>();



            int hasprog = hasprogram(objs[i]);



            if ((hasprog < 0) || (om == null) || (om.internalname != typename))

                cansametypeeditor = false;



            else

            {

                if (hasprog != 1)

                    canhavescratch = false;

                if (hasprog != 2)

                    canhavepython = false;



            }



            if (hasruningprogram(objs[i]) > 0)

                nrunning++;

            else

                nnotrunning++;







        }



        // Any selected object that contains a diagram disables the program panel.
        for (int i = 0; i < selectedObjects.Count; i++)

        {

            if (selectedObjects[i].GetComponentInChildren<diagram>())

            {

                cansametypeeditor = false;

                break;



            }



        }





        if (cansametypeeditor)

        {

            progpanel.SetActive(true);



            // With more than one object, this branch is always taken, whatever programs the
            // objects hold.
            if (canhavescratch || objs.Count > 1)

            {

                if (objs.Count == 1)

                {

                    // For one object, the running and idle indicators appear only while globalrun
                    // is set, and they show that object's state.
                    if (!globalrun)

                    {

                        progrunning.transform.parent.gameObject.SetActive(false);

                        prognotrunning.transform.parent.gameObject.SetActive(false);

                    }

                    else

                    {

                        progrunning.transform.parent.gameObject.SetActive(true);

                        prognotrunning.transform.parent.gameObject.SetActive(true);

                        if (nrunning > 0)

                        {

                            progrunning.SetActive(true);

                            prognotrunning.SetActive(false);

                        }

                        else

                        {

                            progrunning.SetActive(false);

                            prognotrunning.SetActive(true);

                        }

                    }



                    progdropdownobj.SetActive(true);





                    // The dropdown is fixed to Scratch and disabled, so the kind of an existing
                    // program cannot be switched from here.
                    progdropdown.value = 1;

                    progdropdown.enabled = false;



                    progeditbutton.SetActive(true);

                    progloadbutton.SetActive(true);

                    progsavebutton.SetActive(true);

                }

                else

                {

                    progrunning.transform.parent.gameObject.SetActive(true);

                    prognotrunning.transform.parent.gameObject.SetActive(true);

                    progrunning.SetActive(false);

                    prognotrunning.SetActive(false);



                    // For several objects, an indicator is lit only when all agree. For example,
                    // with 3 objects of which 2 are running, nrunning = 2 and nnotrunning = 1, so
                    // neither indicator is lit.
                    if ((nnotrunning == 0) && (nrunning > 0))

                        progrunning.SetActive(true);

                    if ((nnotrunning > 0) && (nrunning == 0))

                        prognotrunning.SetActive(true);



                    // A group offers only loading a program. Editing and saving require a single
                    // object.
                    progdropdownobj.SetActive(false);



                    progeditbutton.SetActive(false);

                    progloadbutton.SetActive(true);

                    progsavebutton.SetActive(false);

                }



            }

            else



            if (canhavepython || objs.Count > 1)

            {

                if (objs.Count == 1)

                {

                    if (!globalrun)

                    {

                        progrunning.transform.parent.gameObject.SetActive(false);

                        prognotrunning.transform.parent.gameObject.SetActive(false);

                    }

                    else

                    {

                        progrunning.transform.parent.gameObject.SetActive(true);

                        prognotrunning.transform.parent.gameObject.SetActive(true);

                        if (nrunning > 0)

                        {

                            progrunning.SetActive(true);

                            prognotrunning.SetActive(false);

                        }

                        else

                        {

                            progrunning.SetActive(false);

                            prognotrunning.SetActive(true);

                        }

                    }





                    progdropdownobj.SetActive(true);





                    // Same as the single Scratch case above, but fixed to Python.
                    progdropdown.value = 2;

                    progdropdown.enabled = false;



                    progeditbutton.SetActive(true);

                    progloadbutton.SetActive(true);

                    progsavebutton.SetActive(true);



                }

                else

                {

                    progrunning.transform.parent.gameObject.SetActive(false);

                    prognotrunning.transform.parent.gameObject.SetActive(false);



                    progdropdownobj.SetActive(false);



                    progeditbutton.SetActive(false);

                    progloadbutton.SetActive(true);

                    progsavebutton.SetActive(false);

                }



            }

            else

            {

                progrunning.transform.parent.gameObject.SetActive(false);

                prognotrunning.transform.parent.gameObject.SetActive(false);



                progdropdownobj.SetActive(true);





                // An object with no program can pick a kind freely. With the value reset to 0, the
                // edit button starts hidden.
                progdropdown.value = 0;

                progdropdown.enabled = true;



                progeditbutton.SetActive(progdropdown.value > 0);



                progloadbutton.SetActive(true);

                progsavebutton.SetActive(false);

            }





        }







        else



        {

            progpanel.SetActive(false);



        }



    }

    /// <summary>
    /// Writes the physics toolbox fields back to the single selected object. Nothing happens while
    /// dontgetfromotb is set, because the fields are then being filled by code.
    /// </summary>
    public void refreshobjectfromtoolboxphysics()

    {

        if (!dontgetfromotb)

        {

            if (selectedObjects.Count == 1)

            {

                Rigidbody r = selectedObjects[0].GetComponent<Rigidbody>();



                if (r)

                {

                    float newmass = 0f;

                    // A failed parse leaves 0, which makes the body kinematic. frommass scales the
                    // entry, so "2.5" becomes a mass of 2500. Negative results are raised to 0.
                    float.TryParse(tooloboxphysicsif[0].text, NumberStyles.Float, customCulture, out newmass);

                    newmass = frommass(newmass);

                    if (newmass < 0)

                        newmass = 0;

                    r.mass = newmass;

                    // A mass of zero is treated as an immovable body, so it is made kinematic. Any
                    // positive mass makes it dynamic again.
                    if (newmass == 0)

                        r.isKinematic = true;

                    else

                        r.isKinematic = false;





                }



                Collider c = selectedObjects[0].GetComponent<Collider>();



                if ((c) && (c.material))

                {

                    float newvalue = 0f;

                    // Friction values are kept at 0 or above, and bounciness is clamped to the
                    // range 0 to 1, so "1.5" becomes 1. Each failed parse writes 0.
                    float.TryParse(tooloboxphysicsif[1].text, NumberStyles.Float, customCulture, out newvalue);

                    c.material.staticFriction = Math.Max(newvalue, 0);

                    float.TryParse(tooloboxphysicsif[2].text, NumberStyles.Float, customCulture, out newvalue);

                    c.material.dynamicFriction = Math.Max(newvalue, 0);

                    float.TryParse(tooloboxphysicsif[3].text, NumberStyles.Float, customCulture, out newvalue);

                    c.material.bounciness = Math.Min(Math.Max(newvalue, 0), 1);





                }





                // While the simulation is stopped, the edited values become the object's initial
                // state.
                if (!Physics.autoSimulation)

                {

                    msystem m = selectedObjects[0].GetComponent<msystem>();

                    if (m)

                    {

                        setchanged();

                        m.saveinitial();

                    }



                }







            }



        }

    }

    /// <summary>
    /// Copies the label field into the display name of the single selected object. It reads the
    /// gizmo's selection directly instead of selectedObjects.
    /// </summary>
    public void refreshobjectfromtoolboxlabel()

    {

        List<GameObject> os = RTObjectSelection.Get.SelectedObjects;

        if (!dontgetfromotb)

        {

            if (os.Count == 1)

            {

                msystem m = os[0].GetComponent<msystem>();

                {

                    if (m)

                    {

                        m.displayname = tooloboxlabelsif[0].text;

                        if (!Physics.autoSimulation)

                        {

                            setchanged();

                            m.saveinitial();

                        }

                    }



                }







            }

        }

    }



    /// <summary>
    /// Turns the size fields 9-11 into a new local scale for the single selected object, so the
    /// rendered size matches the entered size.
    /// </summary>
    public void refreshobjectfromtoolbox2()

    {

        if (!dontgetfromotb)

        {

            if (selectedObjects.Count == 1)

            {

                Renderer r = selectedObjects[0].GetComponent<Renderer>();



                if (r)

                {



                    Vector3 meshScale = new Vector3(0, 0, 0);



                    // The entered sizes are converted from display units through fromdist. A
                    // failed parse gives 0.
                    float.TryParse(tooloboxtransformsif[9].text, NumberStyles.Float, customCulture, out meshScale.x);

                    meshScale.x = fromdist(meshScale.x);



                    float.TryParse(tooloboxtransformsif[10].text, NumberStyles.Float, customCulture, out meshScale.y);

                    meshScale.y = fromdist(meshScale.y);



                    float.TryParse(tooloboxtransformsif[11].text, NumberStyles.Float, customCulture, out meshScale.z);

                    meshScale.z = fromdist(meshScale.z);



                    // Renderer.bounds is an axis-aligned world box, so its size depends on
                    // rotation. The rotation is replaced by a default Quaternion while the size is
                    // read and then restored.
                    Quaternion backuprot = selectedObjects[0].transform.rotation;



                    selectedObjects[0].transform.rotation = new Quaternion();



                    Vector3 currentSize = r.bounds.size;

                    selectedObjects[0].transform.rotation = backuprot;





                    // Each axis is scaled by target size over current size. For example, a local
                    // scale of 2, a current size of 4 and a target of 6 give 2*6/4 = 3. An axis
                    // with zero current size is left alone, and a result of 0 falls back to the
                    // old scale.
                    Vector3 newLocalScale = new Vector3(selectedObjects[0].transform.localScale.x, selectedObjects[0].transform.localScale.y, selectedObjects[0].transform.localScale.z);

                    if (currentSize.x != 0)

                        newLocalScale.x *= (meshScale.x / currentSize.x);

                    if (currentSize.y != 0)

                        newLocalScale.y *= (meshScale.y / currentSize.y);

                    if (currentSize.z != 0)

                        newLocalScale.z *= (meshScale.z / currentSize.z);

                    if (newLocalScale.x == 0)

                        newLocalScale.x = selectedObjects[0].transform.localScale.x;

                    if (newLocalScale.y == 0)

                        newLocalScale.y = selectedObjects[0].transform.localScale.y;

                    if (newLocalScale.z == 0)

                        newLocalScale.z = selectedObjects[0].transform.localScale.z;





                    // The computed scale is written into fields 6-8 while dontgetfromotb is set,
                    // so the toolbox write-back methods, which return early on that flag, ignore
                    // these writes.
                    dontgetfromotb = true;

                    tooloboxtransformsif[6].text = (newLocalScale.x).ToString("0.0000", customCulture);

                    tooloboxtransformsif[7].text = (newLocalScale.y).ToString("0.0000", customCulture);

                    tooloboxtransformsif[8].text = (newLocalScale.z).ToString("0.0000", customCulture);

                    dontgetfromotb = false;

                    msystem m = selectedObjects[0].GetComponent<msystem>();

                    // The fields are updated regardless, but the object's scale changes only if
                    // its msystem allows scaling.
                    if ((m != null) && (m.cansetscale))

                        selectedObjects[0].transform.localScale = newLocalScale;



                    if (!Physics.autoSimulation)

                    {

                        msystem m1 = selectedObjects[0].GetComponent<msystem>();

                        if (m1)

                        {

                            setchanged();

                            m1.saveinitial();

                        }



                    }



                }







            }



        }





    }

    /// <summary>
    /// Sets the three unit toggles so that only the one matching unity is on.
    /// </summary>
    public void refreshunitselector()

    {

        selectm.GetComponent<Toggle>().isOn = (unity == 0);

        selectcm.GetComponent<Toggle>().isOn = (unity == 1);

        selectmm.GetComponent<Toggle>().isOn = (unity == 2);



    }

    /// <summary>
    /// Does nothing when this toggle is being turned off. This way, turning the other toggles off
    /// below has no further effect here. Otherwise it sets unity to 0 and refreshes the toolbox so
    /// the fields are shown in the new unit.
    /// </summary>
    public void onm()

    {

        if (!selectm.GetComponent<Toggle>().isOn)
            return;



        unity = 0;



        if (selectedObjects.Count > 0)

            refreshobjecttoolbox(selectedObjects[0]);

        selectcm.GetComponent<Toggle>().isOn = false;

        selectmm.GetComponent<Toggle>().isOn = false;



    }



    /// <summary>
    /// Does nothing when this toggle is being turned off. Otherwise it selects unity 1, refreshes
    /// the toolbox fields and turns the other two toggles off.
    /// </summary>
    public void oncm()

    {

        if (!selectcm.GetComponent<Toggle>().isOn)
            return;



        unity = 1;



        if (selectedObjects.Count > 0)

            refreshobjecttoolbox(selectedObjects[0]);



        selectm.GetComponent<Toggle>().isOn = false;

        selectmm.GetComponent<Toggle>().isOn = false;



    }



    /// <summary>
    /// Does nothing when this toggle is being turned off. Otherwise it selects unity 2, refreshes
    /// the toolbox fields and turns the other two toggles off.
    /// </summary>
    public void onmm()

    {

        if (!selectmm.GetComponent<Toggle>().isOn)
            return;



        unity = 2;



        if (selectedObjects.Count > 0)

            refreshobjecttoolbox(selectedObjects[0]);



        selectm.GetComponent<Toggle>().isOn = false;

        selectcm.GetComponent<Toggle>().isOn = false;



    }



    /// <summary>
    /// Converts an internal distance into display units for the current unity. With unity 1, for
    /// example, 2.5 becomes 25. Any unity other than 0, 1 or 2 returns 0.
    /// </summary>
    float todist(float f)

    {

        switch (unity)

        {

            case 0: return f / 10;

            case 1: return f * 10;

            case 2: return f * 100;

        }

        return 0;



    }

    /// <summary>
    /// The inverse of todist for each unity value. With unity 1, for example, 25 becomes 2.5. An
    /// unknown unity returns 0.
    /// </summary>
    float fromdist(float f)

    {

        switch (unity)

        {

            case 0: return f * 10;

            case 1: return f / 10;

            case 2: return f / 100;

        }

        return 0;

    }





    /// <summary>
    /// The inverse of frommass: the stored mass is divided by 1000 for display, so 2500 becomes
    /// 2.5.
    /// </summary>
    float tomass(float f)

    {

        return f / 1000f;

    }



    /// <summary>
    /// Scales a displayed mass by 1000 before it is stored, so 2.5 becomes 2500.
    /// </summary>
    float frommass(float f)

    {

        return f * 1000f;



    }



}
