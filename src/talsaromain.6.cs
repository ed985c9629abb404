using System;
using System.Collections.Generic;
using UnityEngine;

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

    void Start()
    {
        throw new NotImplementedException("[main]");
    }

    // ---------------------------------------------------------------- run, stop, modes
    public void runsim()
    {
        throw new NotImplementedException("[main]");
    }

    public void stopsim()
    {
        throw new NotImplementedException("[main]");
    }

    public void seteditmode()
    {
        throw new NotImplementedException("[main]");
    }

    public void setplayermode()
    {
        throw new NotImplementedException("[main]");
    }

    void startplayer()
    {
        throw new NotImplementedException("[main]");
    }

    public void playermanualmode()
    {
        throw new NotImplementedException("[main]");
    }

    public void playerpythonmode()
    {
        throw new NotImplementedException("[main]");
    }

    public void playerscratchmode()
    {
        throw new NotImplementedException("[main]");
    }

    void exitios()
    {
        throw new NotImplementedException("[main]");
    }

    void hideextra()
    {
        throw new NotImplementedException("[main]");
    }

    void showextra()
    {
        throw new NotImplementedException("[main]");
    }

    // ---------------------------------------------------------------- selection and toolbox
    void hidegizmos()
    {
        throw new NotImplementedException("[main]");
    }

    void translate()
    {
        throw new NotImplementedException("[main]");
    }

    void universal()
    {
        throw new NotImplementedException("[main]");
    }

    public void fittoview()
    {
        throw new NotImplementedException("[main]");
    }

    /// <summary>
    /// Marks o as the object a cable can be drawn to; unhighlight clears it.
    /// </summary>
    void highlight(GameObject o)
    {
        throw new NotImplementedException("[main]");
    }

    void unhighlight()
    {
        throw new NotImplementedException("[main]");
    }

    void refreshobjecttoolbox(GameObject o)
    {
        throw new NotImplementedException("[main]");
    }

    public void setchanged()
    {
        throw new NotImplementedException("[main]");
    }

    // ---------------------------------------------------------------- object commands
    void docloneobject()
    {
        throw new NotImplementedException("[main]");
    }

    /// <summary>
    /// Puts every system back in its saved initial state.
    /// </summary>
    void restoreobjstransform()
    {
        throw new NotImplementedException("[main]");
    }

    public static void restoreoneobject(GameObject o)
    {
        throw new NotImplementedException("[main]");
    }

    /// <summary>
    /// Sets the colour of a material.
    /// </summary>
    public static void applymatcol(Material m, Color col)
    {
        m.color = col;
    }

    public void newscene()
    {
        throw new NotImplementedException("[main]");
    }

    void donewscene()
    {
        throw new NotImplementedException("[main]");
    }

    public void quitok()
    {
        throw new NotImplementedException("[main]");
    }

    // ---------------------------------------------------------------- network frames
    // push appends a value to b; pop reads one at pos and moves pos past it.
    public static void push(ref byte[] b, int v)
    {
        throw new NotImplementedException("[main]");
    }

    public static void push(ref byte[] b, double v)
    {
        throw new NotImplementedException("[main]");
    }

    public static void push(ref byte[] b, Vector3 v)
    {
        throw new NotImplementedException("[main]");
    }

    public static void push(ref byte[] b, Quaternion v)
    {
        throw new NotImplementedException("[main]");
    }

    public static void pop(ref byte[] b, ref int pos, ref int v)
    {
        throw new NotImplementedException("[main]");
    }

    public static void pop(ref byte[] b, ref int pos, ref double v)
    {
        throw new NotImplementedException("[main]");
    }

    public static void pop(ref byte[] b, ref int pos, ref Vector3 v)
    {
        throw new NotImplementedException("[main]");
    }

    public static void pop(ref byte[] b, ref int pos, ref Quaternion v)
    {
        throw new NotImplementedException("[main]");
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
    void _dosendreal()
    {
        throw new NotImplementedException("[robot]");
    }

    void _dosendrealpython()
    {
        throw new NotImplementedException("[robot]");
    }

    void sendemailcode(string code)
    {
        throw new NotImplementedException("[multiuser]");
    }
}
