/*
 * Holds the shared state of a Unity MonoBehaviour split across partial class parts: static fields
 * that any code can reach through the type, plus per-instance flags, counters and scene object
 * references. The one method here animates an on-screen message panel through three phases: slide
 * in, hold, slide out. It works from msg, msgphase, posmsg, msgtime and the queued pleaseshowmsg.
 * Each call moves the panel at most 10 units or advances one phase, so a message finishes only
 * through repeated calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;
using PathCreation;
using Unity.Mathematics;

public partial class talsaromain : MonoBehaviour
{
    public static xyz gxyz;
    public static talsaromain gtalsaromain;
    public xyz xyz;
    RLD.Gizmo moveGizmo;
    RLD.Gizmo rotationGizmo;
    RLD.Gizmo scaleGizmo;
    RLD.Gizmo boxScaleGizmo;
    RLD.Gizmo universalGizmo;
    RLD.Gizmo extrudeGizmo;
    RLD.Gizmo activeGizmo;
    float deltaTime = 0.0f;
    public GameObject panelobject,toolbox;
    public GameObject[] msubprefabs;
    bool pleasedeleteselectedobject=false;
    static int pleasereset=0;
    int pleasereset2=0;
    int pleasehidelib=0;
    /// <summary>
    /// msgphase is the state of processmsgdisplay: 0 slides the panel in, 1 holds it, 2 slides it
    /// out and then resets to 0.
    /// </summary>
    int msgpos=0,msgphase=0;
    int lasttimerefreshinrun=0;
    bool autosplit=false;
    float setsplitgoal;
    int offsettick=0;
    public InputField multiusercodeinputtext;
    public InputField multiuseraliasinputtext;
    bool pleasefadeoffanddestroytransitionma = false;
    public Scrollbar displaywebphases;
    static int cmsgcount=0;
    public static bool globalrun=false;
    TMPro.TMP_Dropdown pleaseopendd = null;
    bool pleasedosave = false;
    public static bool interactdisabled=false;
    bool savepanelactivated=false;
    int validatesessiontime=0;
    public static bool pleasedisableinteract=false,pleaseenableinteract=false;
    public static int pleaserefreshpanelobject = 0;
    bool playermodemouseoverrender = false;
    bool pleaselaunchplayer = false;
    bool pleasereselect = false;
    public static bool pleaseplayerscratchmode=false;
    int playerscratchmodetime = 0;
    public static int pleaseloaddefered = 0;
    byte[] loadbuffer;
    int customdevicesidspos = 0;
    int mediasidspos = 0;
    int lastdynamicrefreshtime = 0;
    remote Remote;
    public GameObject webicon,webiconclient;
    public GameObject playeronlyloadbutton;
    int lasttimeremotemaster=0;
    int lasttimeremoteclient=0;
    msystem[] remoteclientms;
    string[] remoteclientmsdisplayname;
    int[] remotemsclientstatus;
    int[] remotemsclientsclient; //0=current client 1=joiner 2=other
    string remoteclientslot = null;
    int remoteclientslotnum=0;
    string remoteclientserver = null;
    string remoteclientwssession = null;
    int remoteclientwssessionnum=0;
    bool remotenotfirst = false;
    int remoteoffsettick=0;
    int remoteclientoffsettick = 0;
    int remotelasttick=0;
    bool remoteclientnotfirst=false;
    int remoteclientfirsttimesttamp=0;
    int pleasefittoview = 0;
    public static GameObject fitthis;
    int curslot32 = 0;
    public GameObject maincamerao;
    static int G = 3;
    int afterloadscenephase = 0;
    public OnScreenKeyboard OSK;
    public static bool pleaseseteditmode=false;
    public static bool pleasestopsim=false;
    public static bool pleaserunsim=false;
    public static bool pleaseexitscratch=false;
    public static bool pleaseexitpython = false;
    public static bool pleasequit=false;
    public static string pleaseloadsimulation=null;
    public static int loadcount = 0;
    public GameObject transition;
    public static bool dontdisabletransition = false;
    int gpostloadcount = 0;
    static bool pleasesetautosimulation = false;
    static bool pleasesetautosim = false;
    int vlinkdrawingphase=0;
    public static int onvlinkui = 0;
    GameObject vlinksourceo = null;
    GameObject vlinktargeto = null;
    Vector3 vlinkstartpoint;
    Vector3 vlinkendpoint;
    GameObject temppipe;
    public Texture2D vlinkcursor;
    public Texture2D vlinkcursor2;
    public Texture2D overvlinkcursor;
    public static wire gwire;
    public wire wire;
    public GameObject pipeui;
    public Slider piperadiusslider;
    public Image pipecolorimage;
    public static Image gpipecolorimage;
    public static int scratchcycles = 0, maxheap = 0;
    int collectcount = 0;
    int ncollect = 0;
    GUIStyle remotenotconnectedstyle;
    GUIStyle remoteconnectedstyle;
    GUIStyle remotenotconnectedrunning;
    public GameObject objecttoolbox;
    List<GameObject> lastselectedObjects;
    List<GameObject> saveselectedObjects;
    int restoreseltime;
    bool saving = false;
    bool inloaddlg = false;
    bool insavedlg = false;
    GameObject saveiosparent;
    GameObject saveioschild;
    GameObject savemsystem;
    public UnityEngine.UI.InputField[] tooloboxtransformsif;
    public UnityEngine.UI.InputField[] tooloboxphysicsif;
    public UnityEngine.UI.InputField[] tooloboxlabelsif;
    public UnityEngine.UI.Toggle[] tooloboxplayermodetg;
    bool dontgetfromotb = false;
    public GameObject progeditbutton;
    public GameObject progloadbutton;
    public GameObject progsavebutton;
    public GameObject progpanel;
    public Dropdown progdropdown;
    public GameObject progdropdownobj;
    public GameObject progrunning;
    public GameObject prognotrunning;
    public Text panelobjectname;
    public GameObject clonebutton;
    GameObject pleasespawn = null;
    /// <summary>
    /// A fixed en-US culture, whose number format uses a period as the decimal separator whatever
    /// the user's locale is.
    /// </summary>
    CultureInfo customCulture = new CultureInfo("en-US");
    public Text licenseinfo;
    public misystems MIS;
    public GameObject colorpicker,colorpicker2;
    public static GameObject gcolorpicker;
    static bool waitformultiusersessionconnection=false;
    public static int multiuserclientconnected = 0;
    public static string multiuserclientsessionid = null;
    public GameObject selectm;
    public GameObject selectcm;
    public GameObject selectmm;
    bool notfirst = false;
    int pleaseinitlanguage=0;
    public GameObject vkeyboard;
    static int firstloadcount=0;
    public Text versioninfo;
    public static List<GameObject> lastinstanciatedgo;
    public static int gnremote = 0;
    public int isremotesession = 0;
    public int remotesessionid;
    msystem[] remotems;
    byte[][] remotemsinitialprog;
    int[] remotemsclients;
    int[] remotemsprogchanged;
    string[] remotemsdisplayname;
    int[] remotemsstatus;
    public Button Stop, Run;
    public Sprite Stop0, Run0, Stop1, Run1;
    public GameObject temperatureknob, wetknob, lightknob;
    bool pleasereactiveaddlibrarybutton;
    public GameObject render2ddiag;
    public Sprite ug, sg, rg,tg;
    public Button gselect;
    public GameObject ogselect;
    public GameObject[] objecttabs;
    public Button[] objecttabsbuttons;
    public GameObject confirmerasecurrent;
    bool loadprocessing=false;
    bool pleasedonewscene=false;
    int pleasecloseremote=0;
    bool pleaseduplicate=false;
    public GameObject library;
    public GameObject newlibrarybutton;
    bool showlib=false;
    float poslib=0;
    bool endoverlib=false;
    string lastloaded;
    public static bool justloaded = false; //to force scratch to be reloaded even at the same version of talsaro

    public GameObject []msgs;
    /// <summary>
    /// The panel being shown, or null when none is. processmsgdisplay does nothing while this is
    /// null.
    /// </summary>
    GameObject msg;
    /// <summary>
    /// Deadline in Environment.TickCount milliseconds until which the hold phase keeps the panel
    /// up.
    /// </summary>
    int msgtime;
    /// <summary>
    /// How far the panel has been raised above its resting position, in the same units as the
    /// RectTransform position it is added to.
    /// </summary>
    int posmsg = 0;
    public TMP_Dropdown ldd,sdd;
    public GameObject filesavedlg, filesaveok;
    public GameObject fileloaddlg, fileloadok;
    int filemode = 0; //1 = scene, 2 = prog
    public Texture scenetex, programtex;
    public RawImage saveicon, loadicon;
    public InputField filename;
    public InputField filename2;
    public GameObject scenefileoverwritewarning, progfileoverwritewarning;
    public GameObject deletebutton;
    public static string lastsceneid;
    static int lastsceneopentime = 0;
    /// <summary>
    /// A message waiting for the current one to finish. While it is set, the current message's hold
    /// phase ends early.
    /// </summary>
    GameObject pleaseshowmsg = null;
    /// <summary>
    /// Display time in seconds for the queued message. It is converted to milliseconds when that
    /// message starts.
    /// </summary>
    float pleaseshowmsgduration;
    public iseditor iscratcheditor;
    public display display;
    int pleaseopenscratch=0, pleaseopenpython = 0;
    public Canvas scratchcanvas, pythoncanvas;
    public GameObject scratchtoolbox, pythontoolbox;
    public static int openscratchtime = -1;
    public GameObject scratchwait;
    public static bool inpythonedit = false, inscratchedit = false;
    public TMP_InputField pconsole;
    public iseditor pythoneditor;
    public GameObject warningquit;
    public Camera maincamera, progcamera;
    public GameObject edittoolbox,playtoolbox,onlyplaytoolbox;
    public static bool playermode = false;
    public static int pleasestartplayer=0;
    public Slider split;
    bool splithasbeenchangedmanually = false;
    public GameObject playplaymode, stopplaymode,playplayonlymode,stopplayonlymode;
    public GameObject importplayonlymode,exportplayonlymode,sendtorealplayonlymode,sendtorealplayonlymodepython;
    int pleasetakesnapshot=0;
    public GameObject stopbuttonfortuto;
    public GameObject tutocanvas;
    GameObject saveparent;
    public GameObject pmanualmode,pscratchmode,ppythonmode;
    public GameObject pmanualmode2, pscratchmode2, ppythonmode2;
    int playerpanelmode = 0;
    bool inios = false;
    public GameObject playerprogpanel;
    public GameObject playerprogpanel2;
    GameObject saveiosparent2;
    bool inpythonplayermode = false;
    int playermodemanualtime = 0;
    public GameObject undobutton;
    string pleasedosendreal = "";
    int _pleasedosendreal = 0;
    string pleasedosendrealpython = "";
    int _pleasedosendrealpython = 0;
    public KreliStudio.UIRadialSlider temperature, wet, _light;
    GameObject hlo = null;
    /// <summary>
    /// Windows Shell32 entry point that writes a special folder path for a CSIDL folder id into the
    /// StringBuilder. The Unicode charset makes the path arrive as UTF-16, and the call only
    /// resolves where Shell32 exists.
    /// </summary>
    [DllImport("Shell32", CharSet = CharSet.Unicode)]
    static extern int SHGetSpecialFolderPath(IntPtr ownerWindowHandle, System.Text.StringBuilder path, int folderId, int createFlag);
    /// <summary>
    /// Advances the message animation by one step for each call. It blocks scene interaction while
    /// a message is up and hands over to a queued message once the current one is fully hidden.
    /// </summary>
    void processmsgdisplay()
    {
        // With no message set, msgphase stays where it is and nothing moves.
        if(msg)
        {
            RectTransform rt = msg.GetComponent<RectTransform>();
            switch (msgphase)
            {
                case 0:
                    // Scene interaction is disabled on every slide-in step, not only the first, so
                    // a panel in this phase always blocks the scene.
                    disablesceneinteract();
                    // The panel is activated only when it has not yet moved, that is, at the start
                    // of a new message.
                    if (posmsg == 0)
                    {
                        msg.SetActive(true);
                    }
                    // Rises 10 units per call until posmsg reaches the panel height. For a height
                    // of 45, posmsg goes 10, 20, 30, 40, 50 over five calls. The sixth call finds
                    // 50 not below 45 and moves to the hold phase, so the panel overshoots by 5.
                    if (posmsg < rt.rect.height)
                    {
                        posmsg += 10;
                        rt.position = new Vector3(rt.position.x, rt.position.y + 10);
                    }
                    else
                        msgphase++;
                    break;
                case 1:
                    // The panel stays up until the deadline passes. A queued message skips the
                    // rest of the wait so that the next message is not held up.
                    if (msgtime>Environment.TickCount&&!pleaseshowmsg) break;
                    msgphase++;
                    break;
                case 2:
                    // Descends in the same 10 unit steps used to raise it. Because posmsg is
                    // always a multiple of 10, it lands exactly on 0 and the panel returns to its
                    // starting position.
                    if (posmsg > 0)
                    {
                        posmsg -= 10;
                        msg.GetComponent<RectTransform>().position = new Vector3(rt.position.x, rt.position.y - 10);
                        // Once the panel is back down, it is hidden and all message state is
                        // cleared, so the next message starts again at phase 0.
                        if (posmsg <= 0)
                        {
                            posmsg = 0;
                            msg.SetActive(false);
                            msg = null;
                            msgphase = 0;
                            // Interaction is restored only when no load or save dialog and no
                            // Scratch or Python editor is open. Otherwise hiding the message would
                            // unlock the scene underneath those windows.
                            if (!insavedlg && !inloaddlg && !inscratchedit && !inpythonedit) 
                                enablesceneinteract();
                            // The queued message becomes current with posmsg 0 and phase 0, so the
                            // next call activates it and slides it in.
                            if(pleaseshowmsg) 
                            {
                                msg = pleaseshowmsg;
                                // The deadline counts from now, so slide-in time uses part of the
                                // duration. A duration of 2.5 seconds gives a deadline 2500 ms
                                // after this point.
                                msgtime = Environment.TickCount + (int)(pleaseshowmsgduration * 1e3f);
                                pleaseshowmsg = null;
                            }
                        }
                    }
                    break;
            }
        }
    }
}
