using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using RLD;

/// <summary>
/// The part of the scene editor that the other five files use and do not declare: its state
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
    }

    /// <summary>
    /// The selection's gizmo of that id, with the drag handlers: a drag step first saves the
    /// change, then refreshes the toolbox.
    /// </summary>
    RLD.Gizmo gizmo(ObjectSelectionGizmoId id)
    {
        RLD.Gizmo g = RTObjectSelectionGizmos.Get.GetGizmoById(id);
        g.PreDragUpdate += endchange;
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
    /// Runs the whole scene: each system's pose becomes its initial state, its scripts warm up and
    /// its program starts.
    /// </summary>
    public void runsim()
    {
        if (globalrun)
            return;
        msystem[] ms = FindObjectsOfType<msystem>();
        for (int i = 0; i < ms.Length; i++)
        {
            ms[i].saveinitial();
            ms[i].warmup();
        }
        startphysim();
        globalrun = true;
        for (int i = 0; i < ms.Length; i++)
            runanyprogram(ms[i].gameObject);
    }

    /// <summary>
    /// Stops the programs and the physics, and puts every system back in its initial state.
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
    byte[] projecttobytes()
    {
        throw new NotImplementedException("[files]");
    }

    /// <summary>
    /// Loads a scene in two passes. The first (firstpass true) only lists in customdevicesids and
    /// mediasids what must be fetched and returns 0 when the data is valid; the second builds the
    /// scene and returns a negative value on error.
    /// </summary>
    int bytestoproject(byte[] buff, ref List<int> customdevicesids, ref List<int> mediasids, bool firstpass)
    {
        throw new NotImplementedException("[files]");
    }

    byte[] programtobytes(GameObject o)
    {
        throw new NotImplementedException("[files]");
    }

    /// <summary>
    /// Gives the program in buff to each of objs; negative on error.
    /// </summary>
    int bytestoprogram(byte[] buff, List<GameObject> objs)
    {
        throw new NotImplementedException("[files]");
    }

    void bytestosolution(byte[] buff)
    {
        throw new NotImplementedException("[files]");
    }

    /// <summary>
    /// Gives the programs a guest sent to the systems of its slot.
    /// </summary>
    void bytestosolutionmultiuser(byte[] buff, string slot)
    {
        throw new NotImplementedException("[files]");
    }

    /// <summary>
    /// PNG snapshot of the scene, or null.
    /// </summary>
    byte[] getpreview()
    {
        throw new NotImplementedException("[files]");
    }

    /// <summary>
    /// File browser answer for a program: load it into the selected system, or delete it.
    /// </summary>
    void _doprogload(string path, bool exist, bool delete, bool ro, int id)
    {
        throw new NotImplementedException("[files]");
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

    void sendemailcode(string code)
    {
        throw new NotImplementedException("[multiuser]");
    }
}
