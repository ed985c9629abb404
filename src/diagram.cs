/*
 * Runs a circuit simulation and draws it on this object's paintable mesh. On play, or on a reset
 * while physics runs, an engine instance (isengine) calls initializeasi. That method starts a new
 * asi from its own .aso bytes and merges in the .aso bytes of every non-engine diagram in the
 * scene, links each added object to its diagram's GameObject, lays everything out in 2D, then
 * switches the asi to run mode. FixedUpdate steps the simulation and asks for a repaint at most
 * every 500 ms, and Paint_onPaint draws it using the mouse state that Update takes from raycasts.
 * File choices reach Update through static fields set by the file browser callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using AltSDK2.Runtime.IGUI;
using UnityEngine.UI;
using PythonSharp.Language;
using PythonSharp;
using System;
using asics;
using PythonSharp.Compiler;
using System.Linq;

public class diagram: MonoBehaviour, IFunction
{
		
	/// <summary>
	/// Raw .aso file contents. The engine passes them to asi.startup, and non-engine diagrams have
	/// them merged into the engine's asi by AddObject.
	/// </summary>
	public             byte[]         asofilebuff;
	/// <summary>
	/// Created by initializeasi and set to null by stop on the engine; FixedUpdate and
	/// Paint_onPaint skip their work while it is null.
	/// </summary>
	public             asics.asi      myasi;
    public AltSDK2.Runtime.IGUI.PaintEventArgs ge;

    int scratchblockid;
	Machine machine;
    string fname;
    string fname2;
    public bool isengine;
    /// <summary>
    /// Folder of the last chosen .aso file, used as the browser's starting folder the next time.
    /// </summary>
    static string initialpathloadcustomaso = null;
    public string asofilename;
    /// <summary>
    /// Static hand-off slot: the first diagram whose Update runs copies it into its own asofilebuff
    /// and clears it, so only one diagram receives the value.
    /// </summary>
    static byte[] pleaseloadasobuff;
    /// <summary>
    /// Path handed from doloadaso to Update, which reads the file on the next frame and clears the
    /// path; like the buffer above, only the first diagram to update receives it.
    /// </summary>
    static string pleasesetasofilename;
    /// <summary>
    /// Set by reset; the engine's next Update while auto-simulation is on rebuilds the whole
    /// simulation and clears the flag.
    /// </summary>
    bool pleasereorganize;


    /// <summary>
    /// Evaluated on every access, so each use searches the children again with
    /// GetComponentInChildren.
    /// </summary>
    private UnityEngine.UI.AltSDK2DrawingPaint Paint => gameObject.GetComponentInChildren<UnityEngine.UI.AltSDK2DrawingPaint>();


    public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string, object> namedArguments)
    {
        return null;
    }

    
	void coldstart()
	{
	}

    void getscratchblockandcats(ref int blkids, ref string cats, ref string blks)
    {
    }

    void externcycle(interpretor INTER, uint id, ref iscratch._iS piS, ref int tobeactivated, int next, int count)
    {
    }

    public void getstartprog(ref string startprog, string devicename)
    {
    }

    void addpfunctions(ref Machine _machine, string devicename)
    {

    }

    /// <summary>
    /// One-slot flag array written by importloaded; any pos other than 0 throws
    /// IndexOutOfRangeException.
    /// </summary>
    int[] _importloaded = new int[1];

    void importloaded(int pos)
    {
        _importloaded[pos] = 1;
    }


    /// <summary>
    /// Editor property table returned by getprops; Start sets each entry's go to this object, and
    /// the last two entries expose this class's asofilename and isengine.
    /// </summary>
    props.prop[] props = new props.prop[]
    {
        new props.prop{type=typeof(misubdevice), propertyname="subdevicename", name_fr="Nom", name_en="Name", prefabindex=3, linkedpropindex=-1},
        new props.prop{type=typeof(msubsystem), propertyname="visibility", name_fr="Visible", name_en="Visible", prefabindex=2, special=0, linkedpropindex=0},
        new props.prop{type=typeof(Transform), propertyname="localPosition", name_fr="Position (m)", name_en="Position (m)", prefabindex=0, linkedpropindex=-1},
        new props.prop{type=typeof(Transform), propertyname="localRotation", name_fr="Rotation (degrés)", name_en="Rotation (degrees)", prefabindex=0, linkedpropindex=-1},
        new props.prop{type=typeof(Transform), propertyname="localScale", name_fr="Echelle", name_en="Scale", prefabindex=0, special=1, linkedpropindex=3},
        new props.prop{type=typeof(Transform), propertyname="localScale", name_fr="Dimension (m)", name_en="Size (m)", prefabindex=0, special=3, linkedpropindex=2},

        new props.prop{type=typeof(diagram),propertyname="asofilename",name_fr="Fichier de simulation (.aso)",name_en="Load simulation file (.aso)", prefabindex=10,special = 0,linkedpropindex=0},
        new props.prop{type=typeof(diagram),propertyname="isengine",name_fr="Simulateur",name_en="Simulator", prefabindex=2,special = 0,linkedpropindex=0}
    };



	/// <summary>
	/// Component types handed to landsdef in Start when this object has a landsdef.
	/// </summary>
	static System.Type[] componentstobesaved = new System.Type[]
	{
		typeof(midevice),
		typeof(misubdevice),
		typeof(msubsystem),
		typeof(Transform),
		typeof(MeshRenderer),
		typeof(MeshCollider),
		typeof(AltSDK2DrawingPaint),
        typeof(diagram)
    };

	props.prop[] getprops()
    {
        return props;
    }

	/// <summary>
	/// Disables editor interaction, then resets and configures the shared file browser for .aso
	/// files before showing the load dialog; doloadaso or cancelloadaso turns interaction back on.
	/// </summary>
	static public void loadaso()
    {
        talsarodeviceeditor.pleasedisableinteract = true;

        string[] a = new string[] { ".aso" };
        SimpleFileBrowser.FileBrowser.reset();
        SimpleFileBrowser.FileBrowserHelpers.Mode = 0;
        SimpleFileBrowser.FileBrowser.Mode = 0;
        SimpleFileBrowser.FileBrowser.SetFilters(false, a);
        SimpleFileBrowser.FileBrowser.lang = language.newlang;
        SimpleFileBrowser.FileBrowser.ShowLoadDialog(doloadaso, cancelloadaso, false, initialpathloadcustomaso, language.gettranslation("Chargement d'une simulation"), language.gettranslation("Sélectionner"), language.gettranslation("Annuler"), "");
    }

    static public void cancelloadaso()
    {
        talsarodeviceeditor.pleaseenableinteract = true;
    }

    /// <summary>
    /// Only records the path; Update does the file read on the next frame. The folder is kept so
    /// the next dialog opens there.
    /// </summary>
    static public void doloadaso(string path, bool exist, bool delete, bool ro, int id)
    {
        pleasesetasofilename = path;
        talsarodeviceeditor.pleaseenableinteract = true;
        initialpathloadcustomaso = Path.GetDirectoryName(path);
    }


    /// <summary>
    /// Runs coldstart and always reports success with an empty error.
    /// </summary>
    int spawned(out string error)
	{
        coldstart();
        error = "";
        return 0;
	}

	void reset()
	{
        pleasereorganize = true;
    }



	/// <summary>
	/// Arranges simulation objects in the asi's 2D coordinates in three passes and returns at once
	/// when there are none. Pass one offsets each linked object by its GameObject's screen position
	/// divided by 20. Pass two shifts the bounding box of all objects so its center moves to
	/// (40,30). Pass three treats objects sharing a GameObject as one group and nudges a group one
	/// unit at a time away from the old center while it overlaps another object.
	/// </summary>
	void reorganize2d()
	{
        int n = 0;

        if(myasi.asiobjs.Count == 0)
        {
            return;
        }

        int i;
        int x;
        int y;
        int z;

        int wantedx = 40;
        int wantedy = 30;

        int minx;
        int maxx=0;
        int miny;
        int maxy=0;

        uint ws;
        uint hs;
        

        // Screen y grows upward, so it is subtracted; for example a screen point at (400, 200)
        // adds 20 to x and subtracts 10 from y.
        for (i = 0; i < myasi.asiobjs.Count; i++)
        {
            GameObject go = myasi.asiobjs[i].linkedo;
            if(go)
            {
                x = 0;
                y = 0;
                z = 0;
                myasi.GetObjectPos(i, ref x, ref y, ref z);
                Vector3 v0 = Camera.main.WorldToScreenPoint(go.transform.position);
                x += (int)(v0.x / 20);
                y -= (int)(v0.y / 20);
                myasi.SetObjectPos((uint)i, x, y, z);
            }
        }

        x = 0;
        y = 0;
        z = 0;
        // Object 0 seeds the bounds, so the loop below starts at index 1; unlinked objects count
        // toward the box even though only linked ones are moved.
        myasi.GetObjectPos(0, ref x, ref y, ref z);
        minx = x;
        miny = y;

        ws = 0;
        hs = 0;
        myasi.GetObjectSize(0, ref ws, ref hs);
        // Object 0's size is divided by 10 like the others in the loop below, so all extents are
        // counted in the same units.
        ws/=10;
        hs/=10;
        maxx = (int)(minx + ws);
        maxy = (int)(miny + hs);

        for (i=1;i<myasi.asiobjs.Count;i++)
        {
            myasi.GetObjectPos(i, ref x, ref y, ref z);
            if (x < minx) minx = x;
            if (y < miny) miny = y;
            
            myasi.GetObjectSize(i, ref ws, ref hs);
            ws/=10;
            hs/=10;            

            if (x+ws > maxx) maxx = (int)(x+ws);
            if (y+hs > maxy) maxy = (int)(y+hs);
        }

        // Example: minx 0 and maxx 50 give centerx 25 and addx 15, which moves the box's center to
        // x 40.
        int centerx = (int)(minx + (maxx-minx) / 2);
        int centery = (int)(miny + (maxy-miny) / 2);


        int addx = wantedx - centerx;
        int addy = wantedy - centery;

        for (i=0;i<myasi.asiobjs.Count;i++)
        {
            if (myasi.asiobjs[i].linkedo)
            {
                x = 0;
                y = 0;
                z = 0;
                myasi.GetObjectPos(i, ref x, ref y, ref z);
                x += addx;
                y += addy;
                myasi.SetObjectPos((uint)i, x, y, z);
            }
        }



        
        // Distinct linked GameObjects in first-seen order; the linear scan skips ones already
        // listed.
        List<GameObject> listgo = new List<GameObject>();

        for (i=0;i<myasi.asiobjs.Count;i++)
        {
            if(myasi.asiobjs[i].linkedo != null)
            {
                int j;
                for (j=0;j<listgo.Count;j++)
                    if(myasi.asiobjs[i].linkedo == listgo[j])
                    {
                        break;
                    }
                
                if(j == listgo.Count)
                {
                    listgo.Add(myasi.asiobjs[i].linkedo);
                }
            }
        }


        // Each time a group moves, both for loops stop and the while starts over from the first
        // group with freshly computed bounds. After n reaches 100, overlaps are still nudged in
        // the current pass, but no new pass starts, so the loop always ends.
        bool again = true;

        while (again)
        {
            again = false;

            for( i=0;i< listgo.Count && !again;i++)
            {

                int j;
                int k;
            
                minx=0;
                maxx=0;
                miny=0;
                maxy=0;

                // b is 1 until the group's first member sets the bounds directly; later members
                // only widen them.
                int b=1;
            
                for (j=0;j<myasi.asiobjs.Count;j++)
                {
                    if(myasi.asiobjs[j].linkedo == listgo[i])
                    {
                        x = 0;
                        y = 0;
                        z = 0;                
                        myasi.GetObjectPos(j, ref x, ref y, ref z);
                        ws = 0;
                        hs = 0;
                        myasi.GetObjectSize(j, ref ws, ref hs);
                        ws/=10;
                        hs/=10;            

                        if(b==0)
                        {
                           if (x < minx) minx = x;
                           if (y < miny) miny = y;

                           if (maxx < x+ws) maxx = (int)(x+ws);
                           if (maxy < y+hs) maxy = (int)(y+hs);
                        }
                        else
                        {
                            b=0;
                            minx=x;
                            miny=y;
                            maxx = (int)(x+ws);
                            maxy = (int)(y+hs);
                        }
                    }
                }

                int groupcenterx = (int)(minx + (maxx-minx) / 2);
                int groupcentery = (int)(miny + (maxy-miny) / 2);

                int dirx = 0;
                int diry = 0;
                // Tests the group against every object not linked to the same GameObject,
                // including unlinked objects.
                for (k=0;k<myasi.asiobjs.Count && !again;k++)
                {
                    if(listgo[i] != myasi.asiobjs[k].linkedo)
                    {
                        int x1 = 0;
                        int y1 = 0;
                        int z1 = 0;
                        myasi.GetObjectPos(k, ref x1, ref y1, ref z1);
                        uint ws1 = 0;
                        uint hs1 = 0;
                        myasi.GetObjectSize(k, ref ws1, ref hs1);
                        ws1/=10;
                        hs1/=10;            

                        // Interval overlap on each axis: either the group's left edge lies inside
                        // the other object or the other's left edge lies inside the group. Both
                        // axes must overlap, and touching edges count as overlapping.
                        if((minx>=x1 && minx<=x1+ws1) || (x1>=minx && x1<=maxx))
                        {
                            if((miny>=y1 && miny<=y1+hs1)  || (y1>=miny && y1<=maxy))
                            {

                                // centerx and centery still hold the box center measured before
                                // the shift to (40,30). A group exactly on that center moves in
                                // the negative direction.
                                if(groupcenterx > centerx)
                                {
                                    dirx = 1;
                                }
                                else
                                {
                                    dirx = -1;
                                }

                                if(groupcentery > centery)
                                {
                                    diry = 1;
                                }
                                else
                                {
                                    diry = -1;
                                }


                                for (j=0;j<myasi.asiobjs.Count;j++)
                                {
                                    if(myasi.asiobjs[j].linkedo == listgo[i])
                                    {

                                        int x2 = 0;
                                        int y2 = 0;
                                        int z2 = 0;
                                        myasi.GetObjectPos(j, ref x2, ref y2, ref z2);
                                        x2 += dirx;
                                        y2 += diry;
                                        myasi.SetObjectPos((uint)j, x2, y2, z2);
                                    }
                                }

                         
                                if ((n++) < 100)
                                {
                                    again = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Rebuilds the engine's simulation from scratch: it restarts the repaint timer, replaces
	/// myasi, and merges the .aso bytes of each non-engine diagram with bytes. The final three
	/// calls run only if every AddObject succeeds. On failure it logs and returns with myasi partly
	/// built and not in run mode.
	/// </summary>
	void initializeasi()
	{
        lastdrawtime = Environment.TickCount;

        myasi = new asics.asi();


        if (asofilebuff != null && asofilebuff.Length!=0)
        {
            myasi.startup(null, ref asofilebuff);
        }

        diagram[] ald = UnityEngine.Object.FindObjectsOfType<diagram>();

        for(int gii=0;gii<ald.Length;gii++)
        {            
            if (!ald[gii].isengine && ald[gii].asofilebuff!=null && ald[gii].asofilebuff.Length!=0)
            {
                // AddObject fills ids with the indices of the objects it created and count with
                // how many; this buffer has 128 slots.
                uint[] ids = new uint[128];
                uint count = 0;

                if(!myasi.AddObject(null,ref ald[gii].asofilebuff,ref ids,ref count,false,false))
                {
                    UnityEngine.Debug.LogError("doagram.c : initializeasi : AddObject error");
                    return;
                }


                // These links let reorganize2d group and move the objects of each diagram
                // together, and the connection search below starts from this GameObject.
                for (int i=0;i<(int)count;i++)
                {
                    myasi.asiobjs[(int)ids[i]].linkedo = ald[gii].gameObject;
                }

                // connections
                for (int i=0;i<(int)count;i++)
                {
                    int id = (int)ids[i];
                    if (myasi.asiobjs[id].GetType() == typeof(asi_virtuallink))
                    {
                        object subdevicename = null;
                        ((asi_virtuallink)myasi.asiobjs[id]).getproperties___(10,ref subdevicename);
                        if (subdevicename!=null)
                        {
                            string sdn = asi.asiobj.tostr((char[])subdevicename);
                            GameObject go = ald[gii].gameObject;
                            // Climbs to the topmost ancestor so the search covers the diagram's
                            // whole hierarchy.
                            while (go.transform.parent!=null)
                            {
                                go = go.transform.parent.gameObject;
                            }

                            connection[] cs = go.GetComponentsInChildren<connection>();
                            // Each connection whose misubdevice name matches overwrites
                            // linkedconnection with the connection's parent, so if several match,
                            // the last one found wins.
                            for(int j=0;j<cs.Length;j++)
                            {
                                GameObject go2 = cs[j].transform.parent.gameObject;
                                if(go2)
                                {
                                    misubdevice s = cs[j].GetComponent<misubdevice>();
                                    if(s && s.subdevicename == sdn)
                                    {
                                        ((asi_virtuallink)myasi.asiobjs[id]).linkedconnection = go2;
                                    }
                                }
                            }
                        }

                    }
                }

            }
        }

        // Layout runs before tosharpcircuit and gotorunmode, so positions are settled before the
        // circuit is built and started.
        reorganize2d();
		myasi.tosharpcircuit();
        myasi.gotorunmode();
    }




	/// <summary>
	/// Only the engine builds a simulation; refresh runs either way.
	/// </summary>
	void play()
	{
		if(isengine)
		    initializeasi();		        
        refresh();
    }

    /// <summary>
    /// Dropping the engine's asi stops stepping in FixedUpdate and drawing in Paint_onPaint.
    /// </summary>
    void stop()
	{
        if (isengine)
    		myasi = null;
	}



    /// <summary>
    /// Runs one drawing loop of the simulation with the mouse position and buttons Update last
    /// captured. indraw stops a nested paint call from re-entering while a draw is in progress.
    /// </summary>
    protected void Paint_onPaint(PaintEventArgs e)
    {

        if (indraw) return;
        indraw = true;

        if (myasi != null)
        {
            myasi.loop(e.Graphics,xm,ym,lb,rb);
        }

        indraw = false;
    }

    MeshCollider mc;
    msubsystem ms;
	// Use this for initialization
	void Start()
	{


        // Start caches components, hooks this object's painting and shows the paint texture on its
        // renderer and on render2ddiag if set. It then hands the save list to landsdef, binds the
        // property table and registers callbacks with mbs if one is assigned. Linking to the root
        // substub is left to Update.
        mc = GetComponent<MeshCollider>();
        ms = GetComponent<msubsystem>();
        UnityEngine.UI.AltSDK2DrawingPaint paint = Paint;

        paint.onPaint.AddListener(Paint_onPaint);

        GetComponent<Renderer>().material.mainTexture = paint.mainTexture;

        if (render2ddiag != null)
        {
            render2ddiag.texture = paint.mainTexture;
        }

		// il faut repérer le parent le plus haut pour trouver le composant substub
        
        root = gameObject;
        while (root.transform.parent!=null)
			root = root.transform.parent.gameObject;

		landsdef landsdef = GetComponent<landsdef>();
		if(landsdef) landsdef.componentstobesaved = componentstobesaved;

		for(int i=0;i<props.Length;i++)
		    props[i].go = gameObject;

        if (mbs)
		{
		    mbs._externinitialize += initialize;
		    mbs._externrefresh    += refresh;
		    mbs._externspawned    += spawned;

            mbs._externcoldstart                 += coldstart;

            mbs._externgetprops                  += getprops;

            mbs._externplay                      += play;
            mbs._externstop                      += stop;
        }


        // A count of 1 makes Update register with the substub once, on the first frame one is
        // found on the root.
        pleaselinktostub = 1;
    }

    void initialize()
	{
		refresh();
	}

    void refresh()
    {
    }


    void sim()
    {

    }

	void getpwords(ref string[] pwords, string devicename)
	{
	}
	
	void getrkeywords(ref ipython.keyword[] rkeywords, string devicename)
	{
	}
	





	// Update is called once per frame
	void Update()
	{
        // Update, in order: rebuilds the engine after a reset, mirrors the texture to render2ddiag
        // while hidden, matches the collider to visibility, applies pending .aso loads, captures
        // mouse state and finishes substub linking.
        int i;


        // reorganize 2d only during playing

        if (isengine && Physics.autoSimulation && pleasereorganize)
        {
            // The flag is cleared first, and a rebuild replaces myasi with a new instance read
            // from the current .aso bytes.
            pleasereorganize = false;
            initializeasi();
        }


        // While the engine is hidden in 3D, its picture goes to the RawImage tagged render2ddiag;
        // the tag search repeats each frame until one is found.
        if (isengine && !ms.visibility)
        {
            if (render2ddiag==null && GameObject.FindGameObjectWithTag("render2ddiag"))
            {
                render2ddiag = GameObject.FindGameObjectWithTag("render2ddiag").GetComponent<RawImage>();
            }
            if(render2ddiag!=null)
            {
                render2ddiag.texture = Paint.mainTexture;
            }
        }

        // The collider follows visibility, so the mouse raycasts below only reach a visible
        // diagram.
        if (mc && ms)
        {
            mc.enabled = ms.visibility;
        }



        if (pleaseloadasobuff != null)
        {
            asofilebuff = pleaseloadasobuff;
            pleaseloadasobuff = null;
        }
        if(pleasesetasofilename != null)
        {
            // A failed read is ignored: asofilebuff keeps its previous bytes, while asofilename
            // still takes the new path.
            try
            {
                asofilebuff = File.ReadAllBytes(pleasesetasofilename);
            }
            catch(Exception)
            {
            }

            asofilename = pleasesetasofilename;
            pleasesetasofilename = null;
        }

        // Buttons are cleared every frame and set only when a ray under the cursor hits this
        // object's own collider; xm and ym keep their last values otherwise.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        rb = false;
        lb = false;

        if(Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            RaycastHit[] hits = Physics.RaycastAll(ray);

            for (i=0;i<hits.Length;i++)
            {
                if(hits[i].collider && hits[i].collider.gameObject == gameObject)
                {
                    lb = Input.GetMouseButton(0);
                    rb = Input.GetMouseButton(1);
                    // The hit's texture UV is scaled to 512x512 pixels with y flipped; for example
                    // UV (0.25, 0.75) gives xm 128 and ym 128. The UV comes from the MeshCollider.
                    xm = (int)(hits[i].textureCoord.x * 512);
                    ym = (int)(512-hits[i].textureCoord.y * 512);
                    break;
                }
            }
        }

        


        // The root is searched again each frame until it has a substub, and the callbacks are
        // added exactly once.
        if(pleaselinktostub>0)
        {
            // il faut repérer le parent le plus haut pour trouver le composant substub
            root = gameObject;
            while (root.transform.parent!=null)
                root = root.transform.parent.gameObject;
            sbs = root.GetComponent<substub>();
            if(sbs)
            {
                if((--pleaselinktostub)==0)
                {


                    sbs.sgetscratchblockandcats          += getscratchblockandcats;
                    sbs.sexterncycle                     += externcycle;

                    sbs.sgetstartprog                    += getstartprog;
                    sbs.saddpfunctions                   += addpfunctions;
                    sbs.simportloaded                    += importloaded;
                    sbs.sgetpwords                       += getpwords;
                    sbs.sgetrkeywords                    += getrkeywords;

                    sbs._externgetnetworkpacketlen       += getnetworkpacketlen;
                    sbs._externgetnetworkpacket          += getnetworkpacket;
                    sbs._externreceivenetworkpacket      += receivenetworkpacket;
                    sbs.sexternreset                     += reset;
                    sbs.sexternsim                       += sim;
                }
            }
        }
   }




    public void getnetworkpacketlen(bool forsending, ref int len)
    {
        // Adds 28 bytes, counted as 7 four-byte values: three for position and four for rotation,
        // as pushed by getnetworkpacket.
        len += 7*4;
    }

    public void getnetworkpacket(ref byte[] b)
    {
        talsaromain.push(ref b,transform.localPosition);
        talsaromain.push(ref b, transform.localRotation);
    }

    public void receivenetworkpacket(byte[] b, ref int pos, int len)
    {
        // Reads only when at least 28 bytes remain after pos; otherwise pos and the transform stay
        // unchanged. The reads mirror the write order: position, then rotation.
        if (len - pos >= 7*4)
        {
            Vector3 v1 = new Vector3();
            talsaromain.pop(ref b, ref pos, ref v1);
            transform.localPosition = new Vector3(v1.x,v1.y,v1.z);
            Quaternion q1 = new Quaternion();
            talsaromain.pop(ref b, ref pos, ref q1);
            transform.localRotation = new Quaternion(q1.x,q1.y,q1.z,q1.w);
        }
    }


	void FixedUpdate()
	{
		// Steps the simulation on each physics tick only while auto-simulation is on.
		if (Physics.autoSimulation)
		{
            if (myasi != null)
			    myasi.runsc();

            // TickCount is in milliseconds, so a repaint is requested at most every 500 ms; the
            // int subtraction still works when TickCount wraps.
            if(Environment.TickCount - lastdrawtime >= 500)
            {
                lastdrawtime = Environment.TickCount;
                Paint.Invalidate();
            }
		}
	}

    /// <summary>
    /// Re-entry guard for Paint_onPaint.
    /// </summary>
    bool indraw = false;
    /// <summary>
    /// Last mouse hit in 512-pixel texture coordinates, with y counted downward; rb and lb hold the
    /// right and left buttons.
    /// </summary>
    int xm;
    int ym;
    bool rb;
    bool lb;
    /// <summary>
    /// Tick count at the last repaint request; initializeasi resets it.
    /// </summary>
    int lastdrawtime;




    /// <summary>
    /// Countdown for registering with the root substub; Start sets it to 1.
    /// </summary>
    int pleaselinktostub;
    int pleasestarttrail;
    public GameObject root;
    substub sbs;


    /// <summary>
    /// Source of the editor callbacks; when left unassigned, Start registers none.
    /// </summary>
    public msubsystem mbs;

    /// <summary>
    /// Optional 2D display for the diagram texture; Update finds it by tag when it is not set.
    /// </summary>
    public RawImage render2ddiag;

}
