using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using RLD;

/// <summary>
/// The part of the scene editor that the other six files use and do not declare: its state
/// (selection, file dialogs, cables, loading, multi-user session), its start, the mode switches,
/// the object commands, the byte packing of network frames and the scene and program serializers.
/// </summary>
public partial class talsaromain : MonoBehaviour
{
    // Index of each banner in msgs, in the order the device editor uses too.
    static int MSG_LOADOK = 0;
    static int MSG_SAVEOK = 1;
    static int MSG_LOADERR = 2;
    static int MSG_SAVEERR = 3;
    static int MSG_LOADING = 4;
    static int MSG_SAVING = 5;
    static int MSG_DELETING = 7;
    static int MSG_DELETEOK = 8;
    static int MSG_DELETEERR = 9;

    /// <summary>
    /// The selected systems; the list object is the one the selection tool hands out, so it can be
    /// replaced at any selection change.
    /// </summary>
    public static List<GameObject> selectedObjects = new List<GameObject>();

    // Load dialog lists, index-aligned with the ldd options: name, date, owner id, scene id.
    List<string> lddoptions = new List<string>();
    List<string> lddoptions2 = new List<string>();
    List<string> lddoptions3 = new List<string>();
    List<string> lddoptions4 = new List<string>();
    // Save dialog lists, index-aligned with the sdd options: name, date, owner id.
    List<string> sddoptions = new List<string>();
    List<string> sddoptions2 = new List<string>();
    List<string> sddoptions3 = new List<string>();
    /// <summary>
    /// 0 shows the scene's own list dialog, 1 the file browser.
    /// </summary>
    int loaddlgmode = 1;
    int savedlgmode = 1;
    string lastsavescenefilename = "";
    string lastsaveprogfilename = "";
    /// <summary>
    /// Set by any edit and cleared by a save; a load or quit asks first while it is set.
    /// </summary>
    bool scenechanged = false;
    /// <summary>
    /// Scene snapshots for undo, newest last.
    /// </summary>
    List<byte[]> undos = new List<byte[]>();
    /// <summary>
    /// Length unit of the toolbox: 0 m, 1 cm, 2 mm.
    /// </summary>
    int unity = 0;

    /// <summary>
    /// Index in wire.thewires of the hovered cable and of the selected cable, -1 for none.
    /// </summary>
    int overwire = -1;
    int selectedwire = -1;
    /// <summary>
    /// Set once the cable being drawn has taken its colour from the source object.
    /// </summary>
    bool lastvsource = false;
    /// <summary>
    /// Radius and colour given to a new cable.
    /// </summary>
    float defpipew = 0.1f;
    Color defpipecolor = Color.red;

    /// <summary>
    /// Ids of the custom devices and media that the scene being loaded refers to, filled by the
    /// first pass of bytestoproject and fetched one by one before the second pass.
    /// </summary>
    List<int> customdevicesids = new List<int>();
    List<int> mediasids = new List<int>();
    List<GameObject> loadedcustomdevices = new List<GameObject>();
    /// <summary>
    /// Step of a scene change asked for by pleaseloadsimulation: 0 edit mode, 1 load, 2 player
    /// mode; -1 when idle.
    /// </summary>
    int loadanotherscenephase = -1;
    /// <summary>
    /// 1 leaves the built-in scenes of some robots out of the load list.
    /// </summary>
    int pleasehidecustom = 0;

    /// <summary>
    /// Player mode: the program of the selected system is running (a multi-user guest has no
    /// interpreter of its own to ask).
    /// </summary>
    public static bool playmodeisrun = false;

    // Multi-user session.
    /// <summary>
    /// Number of guest slots of a session; a guest's systems are named "(REMOTE:n" with n from 1.
    /// </summary>
    const int maxremoteclient = 8;
    /// <summary>
    /// Key states (41 keys) received from each guest slot, read by the block programs of the
    /// systems that slot drives.
    /// </summary>
    public static byte[,] remotekeystats = new byte[maxremoteclient, 41];
    /// <summary>
    /// Key states last sent by this guest.
    /// </summary>
    byte[] lastsentekeystats = new byte[41];
    /// <summary>
    /// Guest status sent to the server every second: "0" left, "1" connected.
    /// </summary>
    string remotesessionstat = "1";
    /// <summary>
    /// Delay in ms a guest keeps between the host's timestamps and its replay of the frames.
    /// </summary>
    int remoteclientdeltatime = 200;
    /// <summary>
    /// Least time in ms between two frames sent by the host.
    /// </summary>
    int remoterefresfrate = 50;
    /// <summary>
    /// A system sends its full state at least once in this many ms, even when nothing moved.
    /// </summary>
    public static int networkkeyframedelay = 1000;
    /// <summary>
    /// Address of the relay the host connects to.
    /// </summary>
    string remoteserver = null;

    /// <summary>
    /// The system whose I/O panel the player's manual mode shows (its own parent is saveiosparent2).
    /// </summary>
    msystem saveiosm2;
    /// <summary>
    /// Time of the newest undo snapshot: the edits of the next 200 ms (the steps of a gizmo drag)
    /// share it. At most maxundos snapshots are kept.
    /// </summary>
    int lastundotime;
    const int maxundos = 16;

    void Start()
    {
        gtalsaromain = this;
        gxyz = xyz;
        gcolorpicker = colorpicker;
        gpipecolorimage = pipecolorimage;
        // The scene starts in edit mode, empty and stopped.
        selectedObjects = new List<GameObject>();
        lastselectedObjects = new List<GameObject>();
        playermode = false;
        globalrun = false;
        playmodeisrun = false;
        interactdisabled = false;
        remotekeystats = new byte[maxremoteclient, 41];
        wire.thewires = new List<wire.awire>();
        wire.initialwires = new List<wire.awire>();
        Physics.autoSimulation = false;
        RTObjectSelection.Get.Changed += OnSelectionChanged;
        MonoSingleton<RTPrefabLibDb>.Get.PrefabSpawned += prefabspawned;
        piperadiusslider.onValueChanged.AddListener(piperadius);
        moveGizmo = gizmo(ObjectSelectionGizmoId.MoveGizmo);
        rotationGizmo = gizmo(ObjectSelectionGizmoId.RotationGizmo);
        scaleGizmo = gizmo(ObjectSelectionGizmoId.ScaleGizmo);
        boxScaleGizmo = gizmo(ObjectSelectionGizmoId.BoxScaleGizmo);
        universalGizmo = gizmo(ObjectSelectionGizmoId.UniversalGizmo);
        extrudeGizmo = gizmo(ObjectSelectionGizmoId.ExtrudeGizmo);
        hidegizmos();
        // The scene's texts are written in French; they are translated once every object has
        // started.
        language.oldlang = "fr";
        pleaseinitlanguage = 2;
        versioninfo.text = Application.version;
        for (int i = 0; i < msgs.Length; i++)
            msgs[i].SetActive(false);
        panelobject.SetActive(false);
        objecttoolbox.SetActive(false);
        pipeui.SetActive(false);
        warningquit.SetActive(false);
        confirmerasecurrent.SetActive(false);
        undobutton.SetActive(false);
        webicon.SetActive(false);
        webiconclient.SetActive(false);
        edittoolbox.SetActive(true);
        playtoolbox.SetActive(false);
        onlyplaytoolbox.SetActive(false);
        // The player-only mode never shows the editor.
        if (talsaromainmenu.mode == 1)
            pleaselaunchplayer = true;
        // with a session code from the menu, the player joins that multi-user session
        if (talsaromainmenu.mode == 1 && talsaromainmenu.multiusercode.Length > 0)
            joinmultiusersession();
    }

    /// <summary>
    /// A system dropped from the library: its placeholder holds the place until the device it
    /// names is fetched, then the device answer puts the system there and removes it.
    /// </summary>
    void prefabspawned(RTPrefab prefab, GameObject spawnedObject)
    {
        midevice md = spawnedObject.GetComponent<midevice>();
        if (md == null)
            return;
        setchanged();
        pleasespawn = spawnedObject;
        xyz.loaddevice("", md.deviceid);
    }

    /// <summary>
    /// Radius slider of the cable panel: the picked cable's radius, or the next cable's when none
    /// is picked.
    /// </summary>
    void piperadius(float r)
    {
        if (selectedwire != -1)
            wire.setradius(selectedwire, r);
        else
            defpipew = r;
    }

    /// <summary>
    /// The selection's gizmo of that id, with the drag handlers: the start of a drag saves the
    /// change, each drag step refreshes the toolbox.
    /// </summary>
    RLD.Gizmo gizmo(ObjectSelectionGizmoId id)
    {
        RLD.Gizmo g = RTObjectSelectionGizmos.Get.GetGizmoById(id);
        g.PreDragBegin += endchange;
        g.PostDragUpdate += change;
        return g;
    }

    /// <summary>
    /// Keys of the frame, for the block programs and the multi-user guest.
    /// </summary>
    void LateUpdate()
    {
        keystats.read();
    }

    // ---------------------------------------------------------------- run, stop, modes
    /// <summary>
    /// Runs the whole scene: each system's pose becomes its initial state, its parts start as in
    /// the device editor, its scripts warm up and its program starts.
    /// </summary>
    public void runsim()
    {
        if (globalrun)
            return;
        // the open Python editor's text first, as exitpython takes it
        ipython pyth = inpythonedit ? saveselectedObjects[0].GetComponent<ipython>() : null;
        if (pyth)
            pyth.prog = pythoneditor.codeeditor.InputField.text;
        msystem[] ms = FindObjectsOfType<msystem>();
        for (int i = 0; i < ms.Length; i++)
            startsystem(ms[i]);
        startphysim();
        globalrun = true;
        for (int i = 0; i < ms.Length; i++)
            runanyprogram(ms[i].gameObject);
    }

    /// <summary>
    /// The system's pose becomes its initial state, its parts start as in the device editor and its
    /// scripts warm up.
    /// </summary>
    static void startsystem(msystem m)
    {
        m.saveinitial();
        foreach (msubsystem mm in m.GetComponentsInChildren<msubsystem>())
            mm.play();
        m.warmup();
    }

    /// <summary>
    /// A system loaded while the scene runs starts as runsim starts each system, once its scripts
    /// have started; Stop then stops and restores it with the others.
    /// </summary>
    public static void runloaded(msystem m)
    {
        m.pleaserun = false;
        if (!globalrun)
            return;
        startsystem(m);
        runanyprogram(m.gameObject);
    }

    /// <summary>
    /// Stops the programs and the physics, puts every system back in its initial state and stops
    /// its parts.
    /// </summary>
    public void stopsim()
    {
        if (!globalrun)
            return;
        stopphysim();
        globalrun = false;
        msystem[] ms = FindObjectsOfType<msystem>();
        for (int i = 0; i < ms.Length; i++)
        {
            stopanyprogram(ms[i].gameObject);
            ms[i].terminate();
        }
        restoreobjstransform();
        for (int i = 0; i < ms.Length; i++)
            foreach (msubsystem mm in ms[i].GetComponentsInChildren<msubsystem>())
                mm.stop();
    }

    /// <summary>
    /// Back to the editor; the simulation keeps its state.
    /// </summary>
    public void seteditmode()
    {
        if (inscratchedit)
            exitscratch();
        if (inpythonedit)
            exitpython();
        exitios();
        inpythonplayermode = false;
        RTObjectSelection.Get.ClearSelection();
        playermode = false;
        autosplit = false;
        Camera.main.transform.SetParent(null);
        hidegizmos();
        pmanualmode.transform.parent.gameObject.SetActive(false);
        pscratchmode.transform.parent.gameObject.SetActive(false);
        ppythonmode.transform.parent.gameObject.SetActive(false);
        pmanualmode2.transform.parent.gameObject.SetActive(false);
        pscratchmode2.transform.parent.gameObject.SetActive(false);
        ppythonmode2.transform.parent.gameObject.SetActive(false);
        playtoolbox.SetActive(false);
        onlyplaytoolbox.SetActive(false);
        edittoolbox.SetActive(true);
        library.SetActive(true);
        if (pleasereactiveaddlibrarybutton == false)
            newlibrarybutton.SetActive(true);
    }

    /// <summary>
    /// Player mode: the editor's tools go away and, a few frames later, the simulation starts.
    /// </summary>
    public void setplayermode()
    {
        if (inscratchedit)
            exitscratch();
        if (inpythonedit)
            exitpython();
        RTObjectSelection.Get.ClearSelection();
        playermode = true;
        hidegizmos();
        panelobject.SetActive(false);
        objecttoolbox.SetActive(false);
        edittoolbox.SetActive(false);
        library.SetActive(false);
        newlibrarybutton.SetActive(false);
        if (talsaromainmenu.mode == 1)
            onlyplaytoolbox.SetActive(true);
        else
            playtoolbox.SetActive(true);
        pleasestartplayer = 10;
    }

    /// <summary>
    /// Starts the player's simulation, with the programming area nearly closed until a system is
    /// selected.
    /// </summary>
    void startplayer()
    {
        runsim();
        if (!splithasbeenchangedmanually)
        {
            autosplit = true;
            setsplitgoal = 0.01f;
        }
    }

    /// <summary>
    /// Player's manual mode: the selected system's I/O panel is shown in the player's panel.
    /// </summary>
    public void playermanualmode()
    {
        playermodemanualtime = Environment.TickCount;
        playerpanelmode = 0;
        inpythonplayermode = false;
        if (inscratchedit)
            exitscratch();
        if (inpythonedit)
            exitpython();
        if (inios || selectedObjects.Count != 1)
            return;
        msystem m = selectedObjects[0].GetComponent<msystem>();
        if (m.ios == null)
            return;
        saveiosm2 = m;
        saveiosparent2 = m.ios.transform.parent.gameObject;
        m.ios.transform.SetParent(playerprogpanel.transform);
        m.ios.SetActive(true);
        m.monitoredios = true;
        inios = true;
    }

    /// <summary>
    /// Player's Python mode; the caller opens the editor.
    /// </summary>
    public void playerpythonmode()
    {
        exitios();
        if (inscratchedit)
            exitscratch();
        playerpanelmode = 2;
        inpythonplayermode = true;
    }

    /// <summary>
    /// Player's block mode: opens the block editor on the selected system.
    /// </summary>
    public void playerscratchmode()
    {
        exitios();
        if (inpythonedit)
            exitpython();
        playerpanelmode = 1;
        inpythonplayermode = false;
        if (selectedObjects.Count == 1)
            scratch();
    }

    /// <summary>
    /// Gives the I/O panel shown by the manual mode back to its system.
    /// </summary>
    void exitios()
    {
        if (!inios)
            return;
        inios = false;
        if (saveiosm2)
        {
            saveiosm2.ios.transform.SetParent(saveiosparent2.transform);
            saveiosm2.ios.SetActive(false);
            saveiosm2.monitoredios = false;
        }
        saveiosm2 = null;
    }

    /// <summary>
    /// The environment knobs are hidden while a program editor covers the scene.
    /// </summary>
    void hideextra()
    {
        temperatureknob.SetActive(false);
        wetknob.SetActive(false);
        lightknob.SetActive(false);
    }

    void showextra()
    {
        temperatureknob.SetActive(true);
        wetknob.SetActive(true);
        lightknob.SetActive(true);
    }

    // ---------------------------------------------------------------- selection and toolbox
    void hidegizmos()
    {
        activeGizmo = null;
        moveGizmo.SetEnabled(false);
        scaleGizmo.SetEnabled(false);
        universalGizmo.SetEnabled(false);
        rotationGizmo.SetEnabled(false);
    }

    void translate()
    {
        activeGizmo = moveGizmo;
        moveGizmo.SetEnabled(true);
        scaleGizmo.SetEnabled(false);
        universalGizmo.SetEnabled(false);
        rotationGizmo.SetEnabled(false);
    }

    void universal()
    {
        activeGizmo = universalGizmo;
        moveGizmo.SetEnabled(false);
        scaleGizmo.SetEnabled(false);
        universalGizmo.SetEnabled(true);
        rotationGizmo.SetEnabled(false);
    }

    public void fittoview()
    {
        RTFocusCamera.Get.Focus(RTObjectSelection.Get.GetWorldAABB());
    }

    /// <summary>
    /// Marks o as the object a cable can be drawn to; unhighlight clears it.
    /// </summary>
    void highlight(GameObject o)
    {
        if (hlo == o)
            return;
        unhighlight();
        hlo = o;
        hlo.SendMessage("Highlight", SendMessageOptions.DontRequireReceiver);
    }

    void unhighlight()
    {
        if (hlo)
            hlo.SendMessage("DeleteHighlight", SendMessageOptions.DontRequireReceiver);
        hlo = null;
    }

    /// <summary>
    /// Shows o's values in the toolbox, lengths in the chosen unit; the fields' own handlers do
    /// nothing meanwhile.
    /// </summary>
    void refreshobjecttoolbox(GameObject o)
    {
        dontgetfromotb = true;
        Transform t = o.transform;
        Vector3 size = Vector3.zero;
        Renderer r = o.GetComponent<Renderer>();
        if (r)
        {
            // measured unrotated, as refreshobjectfromtoolbox2 does
            Quaternion backuprot = t.rotation;
            t.rotation = new Quaternion();
            size = r.bounds.size;
            t.rotation = backuprot;
        }
        Vector3[] v = { t.position, t.eulerAngles, t.localScale, size };
        for (int i = 0; i < 12; i++)
        {
            float f = v[i / 3][i % 3];
            if (i < 3 || i >= 9)
                f = todist(f);
            tooloboxtransformsif[i].text = f.ToString("0.0000", customCulture);
        }
        Rigidbody rb = o.GetComponent<Rigidbody>();
        if (rb)
            tooloboxphysicsif[0].text = tomass(rb.mass).ToString("0.0000", customCulture);
        Collider c = o.GetComponent<Collider>();
        if ((c) && (c.material))
        {
            tooloboxphysicsif[1].text = c.material.staticFriction.ToString("0.0000", customCulture);
            tooloboxphysicsif[2].text = c.material.dynamicFriction.ToString("0.0000", customCulture);
            tooloboxphysicsif[3].text = c.material.bounciness.ToString("0.0000", customCulture);
        }
        msystem m = o.GetComponent<msystem>();
        if (m)
            tooloboxlabelsif[0].text = m.displayname;
        dontgetfromotb = false;
    }

    /// <summary>
    /// Marks the scene changed; outside a run, the scene as it is before the edit goes in the undo
    /// history.
    /// </summary>
    public void setchanged()
    {
        scenechanged = true;
        if (Physics.autoSimulation || (undos.Count > 0 && Environment.TickCount - lastundotime < 200))
            return;
        lastundotime = Environment.TickCount;
        undos.Add(projecttobytes());
        if (undos.Count > maxundos)
            undos.RemoveAt(0);
        undobutton.SetActive(true);
    }

    /// <summary>
    /// Handler of the toolbox's position (0-2, in the chosen unit), rotation (3-5) and scale (6-8)
    /// fields. Text that fails to parse counts as 0; a scale of 0 keeps the old one, and the scale
    /// changes only where cansetscale. The fields are shown again, the size with the new scale.
    /// </summary>
    public void refreshobjectfromtoolbox()
    {
        if (dontgetfromotb || selectedObjects.Count != 1)
            return;
        Transform t = selectedObjects[0].transform;
        Vector3[] v = new Vector3[3];
        for (int i = 0; i < 9; i++)
        {
            float f = 0f;
            float.TryParse(tooloboxtransformsif[i].text, NumberStyles.Float, customCulture, out f);
            v[i / 3][i % 3] = i < 3 ? fromdist(f) : f;
        }
        t.position = v[0];
        t.eulerAngles = v[1];
        for (int i = 0; i < 3; i++)
            if (v[2][i] == 0)
                v[2][i] = t.localScale[i];
        msystem m = selectedObjects[0].GetComponent<msystem>();
        if ((m != null) && (m.cansetscale))
            t.localScale = v[2];
        refreshobjecttoolbox(selectedObjects[0]);
        if (!Physics.autoSimulation && m)
        {
            setchanged();
            m.saveinitial();
        }
    }

    /// <summary>
    /// Undo button: the newest snapshot replaces the scene, loaded as a scene file is.
    /// </summary>
    public void undo()
    {
        if (undos.Count == 0)
            return;
        byte[] b = undos[undos.Count - 1];
        undos.RemoveAt(undos.Count - 1);
        undobutton.SetActive(undos.Count > 0);
        donewscene();
        scenechanged = true;
        if (bytestoproject(b, ref customdevicesids, ref mediasids, true) != 0)
        {
            showmsg(msgs[MSG_LOADERR], 2f);
            return;
        }
        loadbuffer = b;
        pleaseloaddefered = 1;
    }

    // ---------------------------------------------------------------- object commands
    /// <summary>
    /// Delete button: the selected systems go in the next Update, with their cables.
    /// </summary>
    public void deleteselectedobject()
    {
        pleasedeleteselectedobject = true;
    }

    /// <summary>
    /// Clone button: the selected systems are copied in the next Update.
    /// </summary>
    public void duplicate()
    {
        pleaseduplicate = true;
    }

    /// <summary>
    /// Copies the selected systems in place and selects the copies; each copy is numbered as a
    /// loaded system is, and its scripts are told what it was copied from.
    /// </summary>
    void docloneobject()
    {
        if (selectedObjects.Count == 0)
            return;
        setchanged();
        lastinstanciatedgo = new List<GameObject>();
        for (int i = 0; i < selectedObjects.Count; i++)
        {
            GameObject o = Instantiate(selectedObjects[i]);
            msystem m = o.GetComponent<msystem>();
            int xx = 0;
            foreach (msystem mm in FindObjectsOfType<msystem>())
                if (mm.internalname == m.internalname)
                    xx++;
            m.displayname = m.internalname + "#" + xx.ToString();
            m.clone(selectedObjects[i].GetComponent<msystem>());
            lastinstanciatedgo.Add(o);
        }
        RTObjectSelection.Get.SetSelectedObjects(lastinstanciatedgo);
    }

    /// <summary>
    /// Puts every system back in its saved initial state.
    /// </summary>
    void restoreobjstransform()
    {
        msystem[] ms = FindObjectsOfType<msystem>();
        for (int i = 0; i < ms.Length; i++)
            restoreoneobject(ms[i].gameObject);
    }

    public static void restoreoneobject(GameObject o)
    {
        o.GetComponent<msystem>().restore();
    }

    /// <summary>
    /// Sets the colour of a material.
    /// </summary>
    public static void applymatcol(Material m, Color col)
    {
        m.color = col;
    }

    /// <summary>
    /// New button, and the clearing before a load: a changed scene is only cleared once the user
    /// confirms.
    /// </summary>
    public void newscene()
    {
        if (scenechanged)
            confirmerasecurrent.SetActive(true);
        else
            pleasedonewscene = true;
    }

    /// <summary>
    /// Answers of the confirmation: yes clears the scene (and goes on with the load that asked),
    /// no leaves it.
    /// </summary>
    public void erasecurrentok()
    {
        confirmerasecurrent.SetActive(false);
        pleasedonewscene = true;
    }

    public void erasecurrentcancel()
    {
        confirmerasecurrent.SetActive(false);
        loadprocessing = false;
    }

    /// <summary>
    /// Empties the scene: the run stops, the systems and the cables go. The undo history stays.
    /// </summary>
    void donewscene()
    {
        stopsim();
        RTObjectSelection.Get.ClearSelection();
        for (int i = wire.thewires.Count - 1; i >= 0; i--)
            wire.removewire(wire.thewires[i].o);
        wire.initialwires = new List<wire.awire>();
        foreach (msystem m in FindObjectsOfType<msystem>())
            Destroy(m.gameObject);
        scenechanged = false;
    }

    /// <summary>
    /// Leaves for the main menu without saving.
    /// </summary>
    public void quitok()
    {
        warningquit.SetActive(false);
        donewscene();
        SceneManager.LoadScene(2);
    }

    // ---------------------------------------------------------------- network frames
    // push appends a value to b; pop reads one at pos and moves pos past it. Little-endian as
    // BitConverter writes: int 4 bytes, double 8, Vector3 three floats, Quaternion x, y, z, w.
    public static void push(ref byte[] b, int v)
    {
        append(ref b, BitConverter.GetBytes(v));
    }

    public static void push(ref byte[] b, double v)
    {
        append(ref b, BitConverter.GetBytes(v));
    }

    public static void push(ref byte[] b, Vector3 v)
    {
        append(ref b, BitConverter.GetBytes(v.x));
        append(ref b, BitConverter.GetBytes(v.y));
        append(ref b, BitConverter.GetBytes(v.z));
    }

    public static void push(ref byte[] b, Quaternion v)
    {
        append(ref b, BitConverter.GetBytes(v.x));
        append(ref b, BitConverter.GetBytes(v.y));
        append(ref b, BitConverter.GetBytes(v.z));
        append(ref b, BitConverter.GetBytes(v.w));
    }

    static void append(ref byte[] b, byte[] a)
    {
        int n = b.Length;
        Array.Resize(ref b, n + a.Length);
        Array.Copy(a, 0, b, n, a.Length);
    }

    public static void pop(ref byte[] b, ref int pos, ref int v)
    {
        v = BitConverter.ToInt32(b, pos);
        pos += 4;
    }

    public static void pop(ref byte[] b, ref int pos, ref double v)
    {
        v = BitConverter.ToDouble(b, pos);
        pos += 8;
    }

    public static void pop(ref byte[] b, ref int pos, ref Vector3 v)
    {
        v = new Vector3(BitConverter.ToSingle(b, pos), BitConverter.ToSingle(b, pos + 4), BitConverter.ToSingle(b, pos + 8));
        pos += 12;
    }

    public static void pop(ref byte[] b, ref int pos, ref Quaternion v)
    {
        v = new Quaternion(BitConverter.ToSingle(b, pos), BitConverter.ToSingle(b, pos + 4), BitConverter.ToSingle(b, pos + 8), BitConverter.ToSingle(b, pos + 12));
        pos += 16;
    }

    public static Vector3 clone(Vector3 v)
    {
        return new Vector3(v.x, v.y, v.z);
    }

    public static Quaternion clone(Quaternion q)
    {
        return new Quaternion(q.x, q.y, q.z, q.w);
    }

    /// <summary>
    /// True when the two values differ, by the engine's comparison.
    /// </summary>
    public static bool isdiff(Vector3 a, Vector3 b)
    {
        return a != b;
    }

    public static bool isdiff(Quaternion a, Quaternion b)
    {
        return a != b;
    }

    // ---------------------------------------------------------------- scenes, programs, solutions
    // First int of a scene and of a program buffer.
    const int scenetag = 0x4e454353;
    const int progtag = 0x474f5250;

    /// <summary>
    /// The scene: each system loaded from a device (its device id, names, pose, physics, player
    /// rights, program and its scripts' own state), then the cables between them, each end given
    /// by its system, the child path to its object and its point. A colour is written as the four
    /// floats of a Quaternion.
    /// </summary>
    byte[] projecttobytes()
    {
        List<msystem> ms = savedsystems();
        byte[] b = new byte[0];
        push(ref b, scenetag);
        push(ref b, ms.Count);
        foreach (msystem m in ms)
        {
            Transform t = m.transform;
            push(ref b, m.GetComponent<midevice>().deviceid);
            lands.push(ref b, m.displayname);
            push(ref b, t.position);
            push(ref b, t.rotation);
            push(ref b, t.localScale);
            bool[] rights = { m.playercanselect, m.playercanmove, m.playercanattachcamera, m.playercanusescratch, m.playercanusepython, m.cansetscale, m.isglobal };
            int bits = 0;
            for (int i = 0; i < rights.Length; i++)
                bits |= rights[i] ? 1 << i : 0;
            push(ref b, bits);
            Rigidbody rb = m.GetComponent<Rigidbody>();
            push(ref b, rb ? 1 : 0);
            if (rb)
            {
                push(ref b, (double)rb.mass);
                push(ref b, rb.isKinematic ? 1 : 0);
            }
            Collider c = m.GetComponent<Collider>();
            push(ref b, c ? 1 : 0);
            if (c)
                push(ref b, new Vector3(c.material.staticFriction, c.material.dynamicFriction, c.material.bounciness));
            append(ref b, programtobytes(m.gameObject));
            byte[] st = new byte[0];
            m.save(ref st);
            push(ref b, st.Length);
            append(ref b, st);
        }
        List<wire.awire> ws = wire.thewires.FindAll(w => systemof(w.start, ms) >= 0 && systemof(w.end, ms) >= 0);
        push(ref b, ws.Count);
        foreach (wire.awire w in ws)
        {
            LineRenderer lr = w.o.GetComponent<LineRenderer>();
            pushend(ref b, w.start, ms);
            push(ref b, lr.GetPosition(0));
            pushend(ref b, w.end, ms);
            push(ref b, lr.GetPosition(1));
            push(ref b, new Quaternion(w.col.r, w.col.g, w.col.b, w.col.a));
            push(ref b, (double)w.radius);
        }
        return b;
    }

    /// <summary>
    /// Loads a scene in two passes. The first (firstpass true) only lists in customdevicesids and
    /// mediasids what must be fetched and returns 0 when the data is valid; the second builds the
    /// scene and returns a negative value on error.
    /// </summary>
    int bytestoproject(byte[] buff, ref List<int> customdevicesids, ref List<int> mediasids, bool firstpass)
    {
        try
        {
            int pos = 0, tag = 0, n = 0;
            pop(ref buff, ref pos, ref tag);
            if (tag != scenetag)
                return -1;
            // a scene keeps no media: nothing is fetched for them
            if (firstpass)
            {
                customdevicesids = new List<int>();
                mediasids = new List<int>();
            }
            else if (loadedcustomdevices.Count != customdevicesids.Count)
                return -1;
            List<msystem> ms = new List<msystem>();
            pop(ref buff, ref pos, ref n);
            for (int i = 0; i < n; i++)
            {
                int id = 0, bits = 0, hasrb = 0, kinematic = 0, hasc = 0, mode = 0, len = 0;
                string name = null, internalname = null, text = null;
                Vector3 p = Vector3.zero, s = Vector3.zero, friction = Vector3.zero;
                Quaternion r = Quaternion.identity;
                double mass = 0;
                pop(ref buff, ref pos, ref id);
                lands.pop(ref buff, ref pos, ref name);
                pop(ref buff, ref pos, ref p);
                pop(ref buff, ref pos, ref r);
                pop(ref buff, ref pos, ref s);
                pop(ref buff, ref pos, ref bits);
                pop(ref buff, ref pos, ref hasrb);
                if (hasrb != 0)
                {
                    pop(ref buff, ref pos, ref mass);
                    pop(ref buff, ref pos, ref kinematic);
                }
                pop(ref buff, ref pos, ref hasc);
                if (hasc != 0)
                    pop(ref buff, ref pos, ref friction);
                popprogram(ref buff, ref pos, ref internalname, ref mode, ref text);
                pop(ref buff, ref pos, ref len);
                byte[] st = new byte[len];
                Array.Copy(buff, pos, st, 0, len);
                pos += len;
                if (firstpass)
                {
                    if (!customdevicesids.Contains(id))
                        customdevicesids.Add(id);
                    continue;
                }
                // a copy of the device fetched for that id becomes the system, as a loaded device does
                GameObject d = loadedcustomdevices[customdevicesids.IndexOf(id)];
                GameObject o = Instantiate(d);
                o.name = d.name;
                msystem m = o.AddComponent<msystem>();
                m.internalname = o.GetComponent<midevice>().devicename;
                m.displayname = name;
                if (o.transform.childCount >= 2 && o.transform.GetChild(1).name == "miniconsolepanel" && o.transform.GetChild(1).childCount >= 1)
                {
                    m.miniconsole = o.transform.GetChild(1).gameObject;
                    m.console = m.miniconsole.transform.GetChild(0).GetComponentInChildren<TMPro.TMP_InputField>();
                }
                o.transform.position = p;
                o.transform.rotation = r;
                o.transform.localScale = s;
                m.playercanselect = (bits & 1) != 0;
                m.playercanmove = (bits & 2) != 0;
                m.playercanattachcamera = (bits & 4) != 0;
                m.playercanusescratch = (bits & 8) != 0;
                m.playercanusepython = (bits & 16) != 0;
                m.cansetscale = (bits & 32) != 0;
                m.isglobal = (bits & 64) != 0;
                Rigidbody rb = o.GetComponent<Rigidbody>();
                if (rb && hasrb != 0)
                {
                    rb.mass = (float)mass;
                    rb.isKinematic = kinematic != 0;
                }
                Collider c = o.GetComponent<Collider>();
                if (c && hasc != 0)
                {
                    c.material.staticFriction = friction.x;
                    c.material.dynamicFriction = friction.y;
                    c.material.bounciness = friction.z;
                }
                setprogram(o, mode, text);
                int sp = 0;
                m.load(ref st, ref sp);
                // a custom part reads its own state once it runs (only the resistor's value)
                subcustom sc = o.GetComponent<subcustom>();
                int kind = 0;
                if (sc && st.Length - sp >= 12)
                {
                    pop(ref st, ref sp, ref kind);
                    if (kind == 8)
                        sc.deferedloadbuff = new ArraySegment<byte>(st, sp, 8).ToArray();
                }
                ms.Add(m);
            }
            pop(ref buff, ref pos, ref n);
            for (int i = 0; i < n; i++)
            {
                Vector3 a = Vector3.zero, e = Vector3.zero;
                Quaternion col = Quaternion.identity;
                double radius = 0;
                GameObject start = popend(ref buff, ref pos, ms);
                pop(ref buff, ref pos, ref a);
                GameObject end = popend(ref buff, ref pos, ms);
                pop(ref buff, ref pos, ref e);
                pop(ref buff, ref pos, ref col);
                pop(ref buff, ref pos, ref radius);
                if (firstpass)
                    continue;
                wire.createwire(start, a, end, e, new Color(col.x, col.y, col.z, col.w), (float)radius);
                wire.initialwires.Add(wire.thewires[wire.thewires.Count - 1]);
            }
            if (firstpass)
                return 0;
            justloaded = true;
            return ms.Count;
        }
        catch (Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// The systems a scene keeps: the roots loaded from a device.
    /// </summary>
    static List<msystem> savedsystems()
    {
        List<msystem> l = new List<msystem>();
        foreach (msystem m in FindObjectsOfType<msystem>())
            if (m.transform.parent == null && m.GetComponent<midevice>())
                l.Add(m);
        return l;
    }

    static int systemof(GameObject o, List<msystem> ms)
    {
        return o ? ms.FindIndex(m => m.transform == o.transform.root) : -1;
    }

    // A cable's end: its system's index and the child indices from the system down to it.
    static void pushend(ref byte[] b, GameObject o, List<msystem> ms)
    {
        List<int> path = new List<int>();
        for (Transform t = o.transform; t.parent != null; t = t.parent)
            path.Insert(0, t.GetSiblingIndex());
        push(ref b, systemof(o, ms));
        push(ref b, path.Count);
        foreach (int i in path)
            push(ref b, i);
    }

    // The end's object in the systems built, or null while they are not built.
    static GameObject popend(ref byte[] b, ref int pos, List<msystem> ms)
    {
        int s = 0, n = 0, k = 0;
        pop(ref b, ref pos, ref s);
        pop(ref b, ref pos, ref n);
        Transform t = s < ms.Count ? ms[s].transform : null;
        for (int i = 0; i < n; i++)
        {
            pop(ref b, ref pos, ref k);
            if (t)
                t = t.GetChild(k);
        }
        return t ? t.gameObject : null;
    }

    /// <summary>
    /// The program of a system: its kind (msystem.internalname), the kind of program as
    /// hasprogram tells it, and the program's text (the block program as iseditor saves it, or
    /// the Python source); null without a system or when the blocks can't be saved.
    /// </summary>
    byte[] programtobytes(GameObject o)
    {
        msystem m = o.GetComponent<msystem>();
        if (!m)
            return null;
        int mode = hasprogram(o);
        string text = mode == 2 ? o.GetComponent<ipython>().prog : "";
        if (mode == 1 && iseditor.iS_save(ref o.GetComponent<interpretor>().myiS, ref text) < 0)
            return null;
        byte[] b = new byte[0];
        push(ref b, progtag);
        lands.push(ref b, m.internalname);
        push(ref b, mode);
        lands.push(ref b, text);
        return b;
    }

    static void popprogram(ref byte[] b, ref int pos, ref string internalname, ref int mode, ref string text)
    {
        int tag = 0;
        pop(ref b, ref pos, ref tag);
        if (tag != progtag)
            throw new FormatException("not a program");
        lands.pop(ref b, ref pos, ref internalname);
        pop(ref b, ref pos, ref mode);
        lands.pop(ref b, ref pos, ref text);
    }

    /// <summary>
    /// Replaces the program of o; negative when o has no runtimes or the blocks can't be read.
    /// </summary>
    static int setprogram(GameObject o, int mode, string text)
    {
        interpretor i = o.GetComponent<interpretor>();
        ipython p = o.GetComponent<ipython>();
        if (!i || !p)
            return -1;
        i.is_clearprog();
        p.prog = mode == 2 ? text : "";
        return mode == 1 ? iseditor.iS_load(o, ref i.myiS, text) : 0;
    }

    /// <summary>
    /// Gives the program in buff to each of objs; negative on error. Every system must be of the
    /// kind the program was saved from.
    /// </summary>
    int bytestoprogram(byte[] buff, List<GameObject> objs)
    {
        try
        {
            string internalname = null, text = null;
            int pos = 0, mode = 0;
            popprogram(ref buff, ref pos, ref internalname, ref mode, ref text);
            foreach (GameObject o in objs)
            {
                msystem m = o.GetComponent<msystem>();
                if (!m || m.internalname != internalname)
                    return -1;
            }
            foreach (GameObject o in objs)
                if (setprogram(o, mode, text) < 0)
                    return -1;
            return 0;
        }
        catch (Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// A student's solution: the count of programs, then each program after the display name of
    /// the system it belongs to. It goes to the systems of the loaded scene.
    /// </summary>
    void bytestosolution(byte[] buff)
    {
        bytestosolutionmultiuser(buff, null);
    }

    /// <summary>
    /// Gives the programs a guest sent to the systems of its slot (all systems when slot is null),
    /// each to the system of its display name; a buffer that can't be read changes nothing.
    /// </summary>
    void bytestosolutionmultiuser(byte[] buff, string slot)
    {
        List<string> names = new List<string>();
        List<byte[]> progs = new List<byte[]>();
        try
        {
            int pos = 0, n = 0, mode = 0;
            string internalname = null, text = null;
            pop(ref buff, ref pos, ref n);
            for (int i = 0; i < n; i++)
            {
                string name = null;
                lands.pop(ref buff, ref pos, ref name);
                int start = pos;
                popprogram(ref buff, ref pos, ref internalname, ref mode, ref text);
                names.Add(name);
                progs.Add(new ArraySegment<byte>(buff, start, pos - start).ToArray());
            }
        }
        catch (Exception)
        {
            return;
        }
        foreach (msystem m in FindObjectsOfType<msystem>())
        {
            int k = names.IndexOf(m.displayname);
            if (k >= 0 && (slot == null || m.displayname.Contains("(REMOTE:" + slot)))
                bytestoprogram(progs[k], new List<GameObject> { m.gameObject });
        }
    }

    /// <summary>
    /// PNG snapshot of the scene, or null.
    /// </summary>
    byte[] getpreview()
    {
        if (!maincamera)
            return null;
        const int w = 320, h = 180;
        RenderTexture rt = new RenderTexture(w, h, 24);
        RenderTexture previous = RenderTexture.active;
        maincamera.targetTexture = rt;
        maincamera.Render();
        RenderTexture.active = rt;
        Texture2D t = new Texture2D(w, h);
        t.ReadPixels(new Rect(0, 0, w, h), 0, 0);
        maincamera.targetTexture = null;
        RenderTexture.active = previous;
        byte[] png = t.EncodeToPNG();
        Destroy(t);
        Destroy(rt);
        return png;
    }

    /// <summary>
    /// File browser answer for a program: load it into the selected system, or delete it.
    /// </summary>
    void _doprogload(string path, bool exist, bool delete, bool ro, int id)
    {
        GameObject lselect = selectedObjects.Count == 0 && lastselectedObjects.Count > 0 ? lastselectedObjects[0] : selectedObjects[0];
        msystem sys = lselect ? lselect.GetComponent<msystem>() : null;
        inloaddlg = false;
        if (delete)
        {
            if (ro || login.talsarouserstatus.Substring(0, 1) == "5" || login.talsarouserstatus.Substring(0, 1) == "6")
            {
                EasyMessageBox.Show(language.gettranslation("Le fichier est en lecture seule"), null, null, null, false, null, "OK", null, null, null, null, null, null, null);
                enablesceneinteract();
                return;
            }
            EasyMessageBox.Show(language.gettranslation("Supprimer") + " " + tolanguagespecific2(path) + "?", null, null, null, false, null, language.gettranslation("Oui"), () =>
                {
                    enablesceneinteract();
                    showmsg(msgs[MSG_DELETING], 120.0f);
                    xyz.deleteprog(path, sys.internalname);
                },
                null, language.gettranslation("Non"), () =>
                {
                    enablesceneinteract();
                }, null, null, null);
            return;
        }
        showmsg(msgs[MSG_LOADING], 120.0f, language.gettranslation("Chargement du programme"));
        if (sys)
            xyz.loadprog(path, sys.internalname);
    }

    // ---------------------------------------------------------------- real robots, multi-user
    /// <summary>
    /// Send buttons (player and editors): the selected system's block or Python program goes to
    /// the real robot once Update has loaded its templates; the system's name names the file.
    /// </summary>
    public void sendtoreal()
    {
        pleasedosendreal = selectedObjects[0].GetComponent<msystem>().displayname;
        _pleasedosendreal = 3;
    }

    public void sendtorealpython()
    {
        pleasedosendrealpython = selectedObjects[0].GetComponent<msystem>().displayname;
        _pleasedosendrealpython = 3;
    }

    /// <summary>
    /// Exports the block program for the robot the selected system stands for, as the send buttons
    /// are chosen: program text goes to the clipboard (the micro:bit Python of an Ednex robot is
    /// put there by its exporter), the micro:bit HEX and the mBot's mBlock 5 project are files on
    /// the robot's drive.
    /// </summary>
    void _dosendreal()
    {
        interpretor inter = selectedObjects[0].GetComponent<interpretor>();
        midevice md = selectedObjects[0].GetComponent<midevice>();
        msystem ms = selectedObjects[0].GetComponent<msystem>();
        if (md && md.devicename == "ev3")
            GUIUtility.systemCopyBuffer = inter.exportev3(2);
        if (md && md.catname == "Arduino")
            GUIUtility.systemCopyBuffer = inter.exportarduino(this, 2);
        if (md && (md.devicename == "Codok" || md.devicename == "Maqueen"))
            robotdrive.write(pleasedosendreal + ".hex", inter.exportmicrobit(0));
        if (md && md.catname == "Ednex")
            inter.exportmicropython(0);
        if (ms && (ms.internalname == "mbot.mbot" || ms.internalname == "Mbot"))
        {
            GUIUtility.systemCopyBuffer = inter.exportarduino(this, 0);
            robotdrive.write(pleasedosendreal + ".json", inter.exportmblock5());
        }
    }

    /// <summary>
    /// The same for the Python program, the one in the editor. A program that can't be
    /// translated to C is reported in the Python console and nothing is sent.
    /// </summary>
    void _dosendrealpython()
    {
        interpretor inter = selectedObjects[0].GetComponent<interpretor>();
        ipython ipy = selectedObjects[0].GetComponent<ipython>();
        midevice md = selectedObjects[0].GetComponent<midevice>();
        msystem ms = selectedObjects[0].GetComponent<msystem>();
        if (inpythonedit)
            ipy.prog = pythoneditor.codeeditor.InputField.text;
        string c = null;
        try
        {
            if (md && md.devicename == "ev3")
                GUIUtility.systemCopyBuffer = inter.exportev3(1);
            if (md && md.catname == "Arduino")
                c = inter.exportarduino(this, 3);
            if (md && (md.devicename == "Codok" || md.devicename == "Maqueen"))
                robotdrive.write(pleasedosendrealpython + ".hex", inter.exportmicrobit(2));
            if (md && md.catname == "Ednex")
                inter.exportmicropython(1);
            if (ms && (ms.internalname == "mbot.mbot" || ms.internalname == "Mbot"))
                c = inter.exportarduino(this, 1);
        }
        catch (PythonSharp.Exceptions.SyntaxError e)
        {
            ipy.cout(e.Message);
        }
        // null when the program does not compile (the error is in the console)
        if (c != null)
            GUIUtility.systemCopyBuffer = c;
    }

    /// <summary>
    /// Host button (Premium): shares the scene as a multi-user session once the simulation runs.
    /// Each system named "(REMOTE:n" is driven by the keys of guest slot n, the highest n giving
    /// the number of slots; its program is kept to be given back when its guest leaves.
    /// </summary>
    public void startmultiusersession()
    {
        if (login.talsarouserstatus != "2" && login.talsaromainuserstatus != "2")
        {
            EasyMessageBox.Show(language.gettranslation("Vous devez disposer d'une licence Premium pour activer le mode multi utilisateurs en ligne"));
            return;
        }
        remotems = FindObjectsOfType<msystem>();
        remotemsclients = new int[remotems.Length];
        remotemsinitialprog = new byte[remotems.Length][];
        remotemsdisplayname = new string[remotems.Length];
        remotemsstatus = new int[remotems.Length];
        remotemsprogchanged = new int[maxremoteclient];
        gnremote = 0;
        for (int i = 0; i < remotems.Length; i++)
        {
            remotemsclients[i] = -1;
            int k = remotems[i].displayname.IndexOf("(REMOTE:");
            if (k >= 0)
            {
                string text = remotems[i].displayname.Substring(k + "(REMOTE:".Length);
                int j = 0;
                while (j < text.Length && text[j] >= '0' && text[j] <= '9')
                    j++;
                int.TryParse(text.Substring(0, j), out int n);
                if (n > 0 && n <= maxremoteclient)
                {
                    remotemsclients[i] = n - 1;
                    gnremote = Math.Max(gnremote, n);
                }
            }
            remotems[i].remotenum = remotemsclients[i];
            remotemsinitialprog[i] = programtobytes(remotems[i].gameObject);
        }
        remoteserver = remote.relay;
        remotenotfirst = false;
        xyz.openmasterremotesession(projecttobytes(), remoteserver, gnremote);
        isremotesession = 1;
    }

    /// <summary>
    /// Player started from the menu with a session code: asks the back-end for a guest slot of
    /// that session, under the alias typed beside it; FixedUpdate goes on with the answer.
    /// </summary>
    void joinmultiusersession()
    {
        if (!friendlycode.fctou(talsaromainmenu.multiusercode, out uint id))
        {
            EasyMessageBox.Show(language.gettranslation("Code de session multi utilisateurs non valide"), null, null, null, false, null, "Ok", delegate
            {
                quit();
            });
            return;
        }
        multiuserclientsessionid = id.ToString();
        webiconclient.SetActive(true);
        showmsg(msgs[MSG_LOADING], 120.0f, language.gettranslation("Connexion à la session multi utilisateurs et chargement de la scène"));
        xyz.openclientremotesession(multiuserclientsessionid, talsaromainmenu.multiuserdisplayname);
        waitformultiusersessionconnection = true;
    }

    /// <summary>
    /// The session code goes out by e-mail, from the user's mail program.
    /// </summary>
    void sendemailcode(string code)
    {
        Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString(language.gettranslation("Code simulation multi utilisateurs")) + "&body=" + Uri.EscapeDataString(code));
    }
}
