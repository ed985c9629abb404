/*
 * Puts a programmable brick into the simulation and lets three kinds of user program drive its
 * motors, sensors and two LEDs: Python code through PythonSharp, Scratch-style blocks, and the
 * on-screen status panels. Start hooks the scene-editing callbacks on mbs, then Update waits until
 * a substub is found on the root object and attaches every program-facing method to it. play()
 * gathers the child motor and sensor components, and every later call looks them up by port
 * number. Python names are built by addpfunctions into fname/fname2, and Apply decodes a call
 * purely from its index in that table. Scratch block ids are handed out by getscratchblockandcats,
 * and the block methods recognise them as offsets from scratchblockid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class sublegoev3brick : MonoBehaviour, PythonSharp.Language.IFunction
{
    /// <summary>
    /// Interpreter passed to addpfunctions; kept so the brick knows where its Python functions were
    /// registered.
    /// </summary>
    PythonSharp.Machine machine;
    /// <summary>
    /// Registered Python names, 41 entries in fixed groups of four: 0-3 run_forever, 4-7
    /// run_to_abs_pos, 8-11 run_to_rel_pos, 12-15 run_timed, 16-19 stop, 20-23 position (motors
    /// A-D), then 24-27 ts, 28-31 ir, 32-35 us, 36-39 cl (ports 1-4), and 40 leds.set_color. Apply
    /// decodes the call from this index, so the order must not change.
    /// </summary>
    string[] fname;
    /// <summary>
    /// Dotted spelling of each fname entry at the same index, for example
    /// "robot.motorA.run_forever" beside "robot_motorA_run_forever".
    /// </summary>
    string[] fname2;
    /// <summary>
    /// Right LED object; index 0 / 'RIGHT' in both the Python and the block paths. Deactivating it
    /// is how the LED is shown as off.
    /// </summary>
    public GameObject ledr;
    /// <summary>
    /// Left LED object; index 1 / 'LEFT'.
    /// </summary>
    public GameObject ledl;
    /// <summary>
    /// Material instances taken in Start and recoloured with the matching light beam whenever an
    /// LED colour is set.
    /// </summary>
    Material mledr;
    Material mledl;
    /// <summary>
    /// Beam components recoloured together with the LED materials. BLACK only deactivates the LED
    /// objects and leaves these colours as they were.
    /// </summary>
    public VLB.VolumetricLightBeam vlbr;
    public VLB.VolumetricLightBeam vlbl;
    /// <summary>
    /// First block id handed out by getscratchblockandcats. The eight blocks of this brick use
    /// scratchblockid+0 through +7, and the cycle/value/debug methods compare ids against those
    /// offsets.
    /// </summary>
    int scratchblockid;

    /// <summary>
    /// Target of the "Load vignette" property entry in props.
    /// </summary>
    public string vignettename;
    /// <summary>
    /// Texture most recently loaded by doloadvignette. It is shared by all instances because it is
    /// static.
    /// </summary>
    public static Texture2D vignette;

    /// <summary>
    /// Import flag with a single slot. importloaded(0) sets it, and Apply refuses every call while
    /// it is still 0. Any other pos is outside the array.
    /// </summary>
    int[] _importloaded = new int[1];
    /// <summary>
    /// Subsystem whose extern callbacks are hooked in Start, but only if it is assigned.
    /// </summary>
    public msubsystem mbs;
    /// <summary>
    /// Child components filled by play(). Everything that searches them by port assumes play has
    /// run first.
    /// </summary>
    sublegoev3motor[] motors;
    sublegoev3touchsensor[] tss;
    sublegoev3irsensor[] irs;
    sublegoev3ussensor[] uss;
    sublegoev3colorsensor[] cols;
    /// <summary>
    /// Countdown for the deferred link to substub. Start sets it to 1, and Update decrements it
    /// once a substub is found, registering the callbacks when it reaches 0.
    /// </summary>
    int pleaselinktostub;
    substub sbs;

    /// <summary>
    /// Status panel widgets, one slot per port, indexed port-1. touis writes elements 0-3 of each
    /// array, so each array needs at least four elements.
    /// </summary>
    public Text[] motvals;
    public Image[] motpanels;
    public Text[] motposvals;
    public Image[] motpospanels;
    public Text[] usvals;
    public Image[] uspanels;
    public Text[] covals;
    public Image[] copanels;
    public Text[] irvals;
    public Image[] irpanels;
    public Text[] tovals;
    public Image[] topanels;

    /// <summary>
    /// Appends one commented example line per command to startprog: six motor commands, the four
    /// sensor reads and leds.set_color, each shaped "#
    /// &lt;devicename&gt;.[&lt;subdevice&gt;.]&lt;call&gt;". The subdevice part appears only when a
    /// misubdevice component with a non-empty subdevicename exists.
    /// </summary>
    public void getstartprog(ref string startprog,string devicename)
    {
        // Every example line is written as a Python comment, so the starter program still runs as
        // is.
        startprog=startprog+"# "+devicename+".";
        misubdevice msd=gameObject.GetComponent<misubdevice>();
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    // The subdevice name is converted with language.newlang forced to "en", and
                    // the previous value is restored right after. The caller's language setting is
                    // therefore unchanged when the method returns.
                    string svoldlang=language.newlang;language.newlang="en";
                    startprog=startprog+substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    startprog=startprog+".";
                }
        // The <A|B|C|D> and <1|2|3|4> placeholders are literal text for the reader. The callable
        // names are the concrete ones built in addpfunctions.
        startprog=startprog+"motor<A|B|C|D>.run_forever(speed_sp=1000)\n";
        startprog=startprog+"# "+devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    startprog=startprog+substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    startprog=startprog+".";
                }
        startprog=startprog+"motor<A|B|C|D>.run_to_abs_pos(speed_sp=1000,position_sp=360,stop_action=\"brake\")\n";
        startprog=startprog+"# "+devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    startprog=startprog+substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    startprog=startprog+".";
                }
        startprog=startprog+"motor<A|B|C|D>.run_to_rel_pos(speed_sp=1000,position_sp=360,stop_action=\"brake\")\n";
        startprog=startprog+"# "+devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    startprog=startprog+substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    startprog=startprog+".";
                }
        startprog=startprog+"motor<A|B|C|D>.run_timed(speed_sp=1000,time_sp=10000,stop_action=\"brake\")\n";
        startprog=startprog+"# "+devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    startprog=startprog+substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    startprog=startprog+".";
                }
        startprog=startprog+"motor<A|B|C|D>.stop(stop_action=\"brake\")\n";
        startprog=startprog+"# "+devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    startprog=startprog+substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    startprog=startprog+".";
                }
        startprog=startprog+"motor<A|B|C|D>.position()\n";
        startprog=startprog+"# "+devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    startprog=startprog+substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    startprog=startprog+".";
                }
        startprog=startprog+"ts<1|2|3|4>.value()\n";
        startprog=startprog+"# "+devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    startprog=startprog+substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    startprog=startprog+".";
                }
        startprog=startprog+"ir<1|2|3|4>.value()\n";
        startprog=startprog+"# "+devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    startprog=startprog+substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    startprog=startprog+".";
                }
        startprog=startprog+"us<1|2|3|4>.value()\n";
        startprog=startprog+"# "+devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    startprog=startprog+substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    startprog=startprog+".";
                }
        startprog=startprog+"cl<1|2|3|4>.value()\n";
        startprog=startprog+"# "+devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    startprog=startprog+substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    startprog=startprog+".";
                }
        // Lists every colour accepted by Apply for index 40.
        startprog=startprog+"leds.set_color('RIGHT'|'LEFT','RED'|'GREEN'|'YELLOW'|'ORANGE'|'AMBER'|'BLACK')\n";
    }
    /// <summary>
    /// Builds and registers the 41 Python function names in _machine.environment. Every name is
    /// bound to this object, so each call comes back through Apply with its name. Without a
    /// subdevice, devicename "robot" gives fname[0]="robot_motorA_run_forever" and
    /// fname2[0]="robot.motorA.run_forever". getrkeywords reads both arrays, so this must run
    /// before it.
    /// </summary>
    void addpfunctions(ref PythonSharp.Machine _machine,string devicename)
    {
        // Allocated afresh on each call, so a later call replaces the names used by Apply and
        // getrkeywords.
        fname=new string[41];fname2=new string[41];
        // Motor letters come from character code i+65, so i=0..3 gives 'A'..'D'. Apply maps the
        // same i back to port 1+i%4, which makes motor A port 1.
        for(int i=0;i<4;i++)
        {
            fname[i]="";fname2[i]="";
            // Reassigned on every pass. The last assignment is the one used by later code.
            machine=_machine;
            misubdevice msd=gameObject.GetComponent<misubdevice>();
            if (msd!=null)
                if (msd.subdevicename!=null)
                    if (msd.subdevicename.Length>0)
                    {
                        string svoldlang=language.newlang;language.newlang="en";
                        fname[i]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                        language.newlang=svoldlang;
                        fname2[i]=fname[i];
                        fname[i]+="_";
                        fname2[i]+=".";
                    }
            // fname uses '_' as separator and fname2 uses '.', so each index holds the registered
            // name and its dotted form.
            fname[i]+="motor"+System.Convert.ToChar(i+65)+"_run_forever";
            fname2[i]+="motor"+System.Convert.ToChar(i+65)+".run_forever";
            // The device name is put in front last, after the optional subdevice and command
            // parts.
            fname[i]=devicename+"_"+fname[i];
            fname2[i]=devicename+"."+fname2[i];
            // Binds the name to this object. The interpreter then invokes Apply with that name
            // when a script calls it.
            machine.environment.SetValue(fname[i],this);
        }
        for(int i=0;i<4;i++)
        {
            fname[i+4]="";fname2[i+4]="";
            machine=_machine;
            misubdevice msd=gameObject.GetComponent<misubdevice>();
            if (msd!=null)
                if (msd.subdevicename!=null)
                    if (msd.subdevicename.Length>0)
                    {
                        string svoldlang=language.newlang;language.newlang="en";
                        fname[i+4]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                        language.newlang=svoldlang;
                        fname2[i+4]=fname[i+4];
                        fname[i+4]+="_";
                        fname2[i+4]+=".";
                   }
            // Indices 4-7: the group number times four plus i is what Apply's case labels depend
            // on.
            fname[i+4]+="motor"+System.Convert.ToChar(i+65)+"_run_to_abs_pos";
            fname2[i+4]+="motor"+System.Convert.ToChar(i+65)+".run_to_abs_pos";
            fname[i+4]=devicename+"_"+fname[i+4];
            fname2[i+4]=devicename+"."+fname2[i+4];
            machine.environment.SetValue(fname[i+4],this);
        }
        for(int i=0;i<4;i++)
        {
            fname[i+8]="";fname2[i+8]="";
            machine=_machine;
            misubdevice msd=gameObject.GetComponent<misubdevice>();
            if (msd!=null)
                if (msd.subdevicename!=null)
                    if (msd.subdevicename.Length>0)
                    {
                        string svoldlang=language.newlang;language.newlang="en";
                        fname[i+8]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                        language.newlang=svoldlang;
                        fname2[i+8]=fname[i+8];
                        fname[i+8]+="_";
                        fname2[i+8]+=".";
                    }
            fname[i+8]+="motor"+System.Convert.ToChar(i+65)+"_run_to_rel_pos";
            fname2[i+8]+="motor"+System.Convert.ToChar(i+65)+".run_to_rel_pos";
            fname[i+8]=devicename+"_"+fname[i+8];
            fname2[i+8]=devicename+"."+fname2[i+8];
            machine.environment.SetValue(fname[i+8],this);
        }
        for(int i=0;i<4;i++)
        {
            fname[i+12]="";fname2[i+12]="";
            machine=_machine;
            misubdevice msd=gameObject.GetComponent<misubdevice>();
            if (msd!=null)
                if (msd.subdevicename!=null)
                    if (msd.subdevicename.Length>0)
                    {
                        string svoldlang=language.newlang;language.newlang="en";
                        fname[i+12]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                        language.newlang=svoldlang;
                        fname2[i+12]=fname[i+12];
                        fname[i+12]+="_";
                        fname2[i+12]+=".";
                    }
            // Indices 12-15, run_timed. Apply turns time_sp into an absolute stop tick for these.
            fname[i+12]+="motor"+System.Convert.ToChar(i+65)+"_run_timed";
            fname2[i+12]+="motor"+System.Convert.ToChar(i+65)+".run_timed";
            fname[i+12]=devicename+"_"+fname[i+12];
            fname2[i+12]=devicename+"."+fname2[i+12];
            machine.environment.SetValue(fname[i+12],this);
        }
        for(int i=0;i<4;i++)
        {
            fname[i+16]="";fname2[i+16]="";
            machine=_machine;
            misubdevice msd=gameObject.GetComponent<misubdevice>();
            if (msd!=null)
                if (msd.subdevicename!=null)
                    if (msd.subdevicename.Length>0)
                    {
                        string svoldlang=language.newlang;language.newlang="en";
                        fname[i+16]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                        language.newlang=svoldlang;
                        fname2[i+16]=fname[i+16];
                        fname[i+16]+="_";
                        fname2[i+16]+=".";
                    }
            fname[i+16]+="motor"+System.Convert.ToChar(i+65)+"_stop";
            fname2[i+16]+="motor"+System.Convert.ToChar(i+65)+".stop";
            fname[i+16]=devicename+"_"+fname[i+16];
            fname2[i+16]=devicename+"."+fname2[i+16];
            machine.environment.SetValue(fname[i+16],this);
        }
        for(int i=0;i<4;i++)
        {
            fname[i+20]="";fname2[i+20]="";
            machine=_machine;
            misubdevice msd=gameObject.GetComponent<misubdevice>();
            if (msd!=null)
                if (msd.subdevicename!=null)
                    if (msd.subdevicename.Length>0)
                    {
                        string svoldlang=language.newlang;language.newlang="en";
                        fname[i+20]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                        language.newlang=svoldlang;
                        fname2[i+20]=fname[i+20];
                        fname[i+20]+="_";
                        fname2[i+20]+=".";
                    }
            fname[i+20]+="motor"+System.Convert.ToChar(i+65)+"_position";
            fname2[i+20]+="motor"+System.Convert.ToChar(i+65)+".position";
            fname[i+20]=devicename+"_"+fname[i+20];
            fname2[i+20]=devicename+"."+fname2[i+20];
            machine.environment.SetValue(fname[i+20],this);
        }
        for(int i=0;i<4;i++)
        {
            fname[i+24]="";fname2[i+24]="";
            machine=_machine;
            misubdevice msd=gameObject.GetComponent<misubdevice>();
            if (msd!=null)
                if (msd.subdevicename!=null)
                    if (msd.subdevicename.Length>0)
                    {
                        string svoldlang=language.newlang;language.newlang="en";
                        fname[i+24]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                        language.newlang=svoldlang;
                        fname2[i+24]=fname[i+24];
                        fname[i+24]+="_";
                        fname2[i+24]+=".";
                    }
            // Sensor names use character code i+49, so i=0..3 gives '1'..'4'. Index 24+i therefore
            // means port i+1, matching Apply's 1+i%4.
            fname[i+24]+="ts"+System.Convert.ToChar(i+49)+"_value";
            fname2[i+24]+="ts"+System.Convert.ToChar(i+49)+".value";
            fname[i+24]=devicename+"_"+fname[i+24];
            fname2[i+24]=devicename+"."+fname2[i+24];
            machine.environment.SetValue(fname[i+24],this);
        }
        for(int i=0;i<4;i++)
        {
            fname[i+28]="";fname2[i+28]="";
            machine=_machine;
            misubdevice msd=gameObject.GetComponent<misubdevice>();
            if (msd!=null)
                if (msd.subdevicename!=null)
                    if (msd.subdevicename.Length>0)
                    {
                        string svoldlang=language.newlang;language.newlang="en";
                        fname[i+28]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                        language.newlang=svoldlang;
                        fname2[i+28]=fname[i+28];
                        fname[i+28]+="_";
                        fname2[i+28]+=".";
                    }
            fname[i+28]+="ir"+System.Convert.ToChar(i+49)+"_value";
            fname2[i+28]+="ir"+System.Convert.ToChar(i+49)+".value";
            fname[i+28]=devicename+"_"+fname[i+28];
            fname2[i+28]=devicename+"."+fname2[i+28];
            machine.environment.SetValue(fname[i+28],this);
        }
        for(int i=0;i<4;i++)
        {
            fname[i+32]="";fname2[i+32]="";
            machine=_machine;
            misubdevice msd=gameObject.GetComponent<misubdevice>();
            if (msd!=null)
                if (msd.subdevicename!=null)
                    if (msd.subdevicename.Length>0)
                    {
                        string svoldlang=language.newlang;language.newlang="en";
                        fname[i+32]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                        language.newlang=svoldlang;
                        fname2[i+32]=fname[i+32];
                        fname[i+32]+="_";
                        fname2[i+32]+=".";
                    }
            fname[i+32]+="us"+System.Convert.ToChar(i+49)+"_value";
            fname2[i+32]+="us"+System.Convert.ToChar(i+49)+".value";
            fname[i+32]=devicename+"_"+fname[i+32];
            fname2[i+32]=devicename+"."+fname2[i+32];
            machine.environment.SetValue(fname[i+32],this);
        }
        for(int i=0;i<4;i++)
        {
            fname[i+36]="";fname2[i+36]="";
            machine=_machine;
            misubdevice msd=gameObject.GetComponent<misubdevice>();
            if (msd!=null)
                if (msd.subdevicename!=null)
                    if (msd.subdevicename.Length>0)
                    {
                        string svoldlang=language.newlang;language.newlang="en";
                        fname[i+36]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                        language.newlang=svoldlang;
                        fname2[i+36]=fname[i+36];
                        fname[i+36]+="_";
                        fname2[i+36]+=".";
                    }
            fname[i+36]+="cl"+System.Convert.ToChar(i+49)+"_value";
            fname2[i+36]+="cl"+System.Convert.ToChar(i+49)+".value";
            fname[i+36]=devicename+"_"+fname[i+36];
            fname2[i+36]=devicename+"."+fname2[i+36];
            machine.environment.SetValue(fname[i+36],this);
        }
        // Index 40 is a single entry with no port, so it sits outside the loops. Apply checks it
        // first.
        fname[40]="";fname2[40]="";
        machine=_machine;
        misubdevice msd2=gameObject.GetComponent<misubdevice>();
        if (msd2!=null)
            if (msd2.subdevicename!=null)
                if (msd2.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    fname[40]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd2.subdevicename));
                    language.newlang=svoldlang;
                    fname2[40]=fname[40];
                    fname[40]+="_";
                    fname2[40]+=".";
                }
        fname[40]+="leds_set_color";
        fname2[40]+="leds.set_color";
        fname[40]=devicename+"_"+fname[40];
        fname2[40]=devicename+"."+fname2[40];
        machine.environment.SetValue(fname[40],this);
    }

    /// <summary>
    /// Called through substub.simportloaded. Only pos 0 fits the array, and setting it enables
    /// Apply.
    /// </summary>
    void importloaded(int pos)
    {
        _importloaded[pos]=1;
    }

    /// <summary>
    /// Appends pairs of strings to pwords: a call template, then a help text in French when
    /// language.newlang is "fr", otherwise in English. It adds 41 pairs in the same command order
    /// as fname, so the array grows by 82. The local fname hides the field of the same name, and
    /// the field arrays are not touched here.
    /// </summary>
    void getpwords(ref string[] pwords,string devicename)
    {
        // Rebuilt before each sensor family and the LEDs, because the trailing family prefix
        // differs.
        string fname="";
        fname=devicename+".";
        misubdevice msd=gameObject.GetComponent<misubdevice>();
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    fname+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    fname+=".";
                }
        fname+="motor";
        for(int i=0;i<4;i++)
        {
            // Grows the array by two, one slot for the template and one for the help.
            System.Array.Resize(ref pwords,pwords.Length+2);
            pwords[pwords.Length-2]=fname+System.Convert.ToChar(i+65)+".run_forever(speed_sp=1000)";
            // After Array.Resize the new slot is null, and concatenating null with a string gives
            // just that string. The French branch therefore stores only the French text.
            if(language.newlang=="fr")
            pwords[pwords.Length-1]=pwords[pwords.Length-1]+"Paramètre: speed_sp=<vitesse entre -1000 et 1000>";
            else
            pwords[pwords.Length-1]="Argument: speed_sp=<between -1000 et 1000>";
        }
        for(int i=0;i<4;i++)
        {
            System.Array.Resize(ref pwords,pwords.Length+2);
            pwords[pwords.Length-2]=fname+System.Convert.ToChar(i+65)+".run_to_abs_pos(speed_sp=1000,position_sp=360,stop_action=\"brake\")";
            if(language.newlang=="fr")
            pwords[pwords.Length-1]=pwords[pwords.Length-1]+"Paramètres: speed_sp=<vitesse entre 0 et 1000>, positon_sp=<rotation absolue>, stop_action=\"<mode d'arrêt : break|hold|coast>\"";
            else
            pwords[pwords.Length-1]="Arguments: speed_sp=<between -1000 et 1000>, positon_sp=<absolute rotation>, stop_action=\"<stop mode: break|hold|coast>\"";
        }
        for(int i=0;i<4;i++)
        {
            System.Array.Resize(ref pwords,pwords.Length+2);
            pwords[pwords.Length-2]=fname+System.Convert.ToChar(i+65)+".run_to_rel_pos(speed_sp=1000,position_sp=360,stop_action=\"brake\")";
            if(language.newlang=="fr")
            pwords[pwords.Length-1]=pwords[pwords.Length-1]+"Paramètres: speed_sp=<vitesse entre 0 et 1000>, positon_sp=<rotation relative>, stop_action=\"<mode d'arrêt : break|hold|coast>\"";
            else
            pwords[pwords.Length-1]="Arguments: speed_sp=<between -1000 et 1000>, positon_sp=<relative rotation>, stop_action=\"<stop mode: break|hold|coast>\"";
        }
        for(int i=0;i<4;i++)
        {
            System.Array.Resize(ref pwords,pwords.Length+2);
            pwords[pwords.Length-2]=fname+System.Convert.ToChar(i+65)+".run_timed(speed_sp=1000,time_sp=10000,stop_action=\"brake\")";
            if(language.newlang=="fr")
            pwords[pwords.Length-1]=pwords[pwords.Length-1]+"Paramètres: speed_sp=<vitesse entre 0 et 1000>, time_sp=<durée en ms>, stop_action=\"<mode d'arrêt : break|hold|coast>\"";
            else
            pwords[pwords.Length-1]="Arguments: speed_sp=<between -1000 et 1000>, time_sp=<duration in ms>, stop_action=\"<stop mode: break|hold|coast>\"";
        }
        for(int i=0;i<4;i++)
        {
            System.Array.Resize(ref pwords,pwords.Length+2);
            pwords[pwords.Length-2]=fname+System.Convert.ToChar(i+65)+".stop(stop_action=\"brake\")";
            if(language.newlang=="fr")
            pwords[pwords.Length-1]=pwords[pwords.Length-1]+"Paramètre: stop_action=\"<mode d'arrêt : break|hold|coast>\"";
            else
            pwords[pwords.Length-1]="Argument: stop_action=\"<stop mode: break|hold|coast>\"";
        }
        for(int i=0;i<4;i++)
        {
            System.Array.Resize(ref pwords,pwords.Length+2);
            pwords[pwords.Length-2]=fname+System.Convert.ToChar(i+65)+".position()";
            if(language.newlang=="fr")
            pwords[pwords.Length-1]=pwords[pwords.Length-1]+"Paramètre: Aucun";
            else
            pwords[pwords.Length-1]="Argument: None";
        }
        // msd is the same component looked up at the top. The prefix is rebuilt from the device
        // name, the optional subdevice, then "ts".
        fname=devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    fname+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    fname+=".";
                }
        fname+="ts";
        for(int i=0;i<4;i++)
        {
            System.Array.Resize(ref pwords,pwords.Length+2);
            pwords[pwords.Length-2]=fname+System.Convert.ToChar(i+49)+".value()";
            if(language.newlang=="fr")
            pwords[pwords.Length-1]=pwords[pwords.Length-1]+"Paramètre: Aucun";
            else
            pwords[pwords.Length-1]="Argument: None";
        }
        fname=devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    fname+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    fname+=".";
                }
        fname+="ir";
        for(int i=0;i<4;i++)
        {
            System.Array.Resize(ref pwords,pwords.Length+2);
            pwords[pwords.Length-2]=fname+System.Convert.ToChar(i+49)+".value()";
            if(language.newlang=="fr")
            pwords[pwords.Length-1]=pwords[pwords.Length-1]+"Paramètre: Aucun";
            else
            pwords[pwords.Length-1]="Argument: None";
        }
        fname=devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    fname+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    fname+=".";
                }
        fname+="us";
        for(int i=0;i<4;i++)
        {
            System.Array.Resize(ref pwords,pwords.Length+2);
            pwords[pwords.Length-2]=fname+System.Convert.ToChar(i+49)+".value()";
            if(language.newlang=="fr")
            pwords[pwords.Length-1]=pwords[pwords.Length-1]+"Paramètre: Aucun";
            else
            pwords[pwords.Length-1]="Argument: None";
        }
        fname=devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    fname+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    fname+=".";
                }
        fname+="cl";
        for(int i=0;i<4;i++)
        {
            System.Array.Resize(ref pwords,pwords.Length+2);
            pwords[pwords.Length-2]=fname+System.Convert.ToChar(i+49)+".value()";
            // The colour sensor help documents Apply's optional argument: none returns light, and
            // 0, 1, 2 select red, green, blue.
            if(language.newlang=="fr")
            pwords[pwords.Length-1]=pwords[pwords.Length-1]+"Paramètre: Aucun pour lumière, ou 0 pour rouge, 1 pour vert, 2 pour bleu";
            else
            pwords[pwords.Length-1]="Argument: None for light, 0 for red, 1 for green, 2 for blue";
        }
        fname=devicename+".";
        if (msd!=null)
            if (msd.subdevicename!=null)
                if (msd.subdevicename.Length>0)
                {
                    string svoldlang=language.newlang;language.newlang="en";
                    fname+=substub.nametopythonclass(talsaromain.tolanguagespecific2(msd.subdevicename));
                    language.newlang=svoldlang;
                    fname+=".";
                }
        fname+="leds";
        // The LED entry is a single pair, written without the placeholder arguments shown in the
        // starter program.
        System.Array.Resize(ref pwords,pwords.Length+2);
        pwords[pwords.Length-2]=fname+".set_color()";
        if(language.newlang=="fr")
        pwords[pwords.Length-1]=pwords[pwords.Length-1]+"Paramètres: 'RIGHT'|'LEFT', 'RED'|'GREEN'|'YELLOW'|'ORANGE'|'AMBER'|'BLACK'";
        else
        pwords[pwords.Length-1]="Arguments: 'RIGHT'|'LEFT', 'RED'|'GREEN'|'YELLOW'|'ORANGE'|'AMBER'|'BLACK'";
    }

    /// <summary>
    /// Appends 41 keyword records that pair each dotted spelling (o) with its registered underscore
    /// name (n). It reads fname and fname2, so addpfunctions must have run first. The records are
    /// filled in index order at the end of the enlarged array.
    /// </summary>
    void getrkeywords(ref ipython.keyword[] rkeywords,string devicename)
    {
        System.Array.Resize(ref rkeywords,rkeywords.Length+41);
        for(int i=0;i<41;i++)
        {
            // rkeywords.Length-(41-i) walks the 41 new slots. For i=0 it is the first slot added,
            // and for i=40 the last.
            rkeywords[rkeywords.Length-(41-i)].o=fname2[i];
            rkeywords[rkeywords.Length-(41-i)].n=fname[i];
        }
    }

    /// <summary>
    /// Entry point for every registered Python function. It scans fname for the called name, checks
    /// the import flag, then picks a handler from the index: 40 for the LEDs, 24-39 for sensor
    /// reads, and the rest for motors. A name not in the table returns null. Errors go back to the
    /// script as TypeError.
    /// </summary>
    public object Apply(
        string name,
        MonoBehaviour MB,
        PythonSharp.Language.IContext context,
        IList<object> arguments,
        IDictionary<string, object> namedArguments)
        {
        // Linear match against the 41 names. The position found carries both the command and the
        // port.
        for(int i=0;i<41;i++)
        {
            if(name==fname[i])
            {
                // No call does anything until importloaded(0) has run, even when the name matches.
                if(_importloaded[0]==0)
                    throw new PythonSharp.Exceptions.TypeError("no module imported for "+fname[i]);
                // leds.set_color takes exactly two positional arguments, side then colour, matched
                // by their ToString text and case-sensitive.
                if(i==40)
                {
                    if(arguments==null || arguments.Count!=2)
                        throw new PythonSharp.Exceptions.TypeError("need 2 arguments for "+fname[i]);
                    int lori=0;
                    // lori is 0 for the right LED and 1 for the left. Any other text throws before
                    // any LED changes.
                    switch(arguments[0].ToString())
                    {
                        case "RIGHT":lori=0;break;
                        case "LEFT":lori=1;break;
                        default:throw new PythonSharp.Exceptions.TypeError("first agrument must be 'RIGHT' or 'LEFT' for "+fname[i]);
                    };
                    // Each colour activates the chosen LED and sets the same RGB on its material
                    // and beam. ORANGE is (1,0.75,0) and AMBER is (1,0.5,0).
                    switch(arguments[1].ToString())
                    {
                        case "RED":
                            if(lori==0)
                            {
                                ledr.SetActive(true);
                                mledr.color=new Color(1.0f,0.0f,0.0f);
                                vlbr.color=new Color(1.0f,0.0f,0.0f);
                            }
                            else
                            {
                                ledl.SetActive(true);
                                mledl.color=new Color(1.0f,0.0f,0.0f);
                                vlbl.color=new Color(1.0f,0.0f,0.0f);
                            }
                            break;
                        case "GREEN":
                            if(lori==0)
                            {
                                ledr.SetActive(true);
                                mledr.color=new Color(0.0f,1.0f,0.0f);
                                vlbr.color=new Color(0.0f,1.0f,0.0f);
                            }
                            else
                            {
                                ledl.SetActive(true);
                                mledl.color=new Color(0.0f,1.0f,0.0f);
                                vlbl.color=new Color(0.0f,1.0f,0.0f);
                            }
                            break;
                        case "YELLOW":
                            if(lori==0)
                            {
                                ledr.SetActive(true);
                                mledr.color=new Color(1.0f,1.0f,0.0f);
                                vlbr.color=new Color(1.0f,1.0f,0.0f);
                            }
                            else
                            {
                                ledl.SetActive(true);
                                mledl.color=new Color(1.0f,1.0f,0.0f);
                                vlbl.color=new Color(1.0f,1.0f,0.0f);
                            }
                            break;
                        case "ORANGE":
                            if(lori==0)
                            {
                                ledr.SetActive(true);
                                mledr.color=new Color(1.0f,0.75f,0.0f);
                                vlbr.color=new Color(1.0f,0.75f,0.0f);
                            }
                            else
                            {
                                ledl.SetActive(true);
                                mledl.color=new Color(1.0f,0.75f,0.0f);
                                vlbl.color=new Color(1.0f,0.75f,0.0f);
                            }
                            break;
                        case "AMBER":
                            if(lori==0)
                            {
                                ledr.SetActive(true);
                                mledr.color=new Color(1.0f,0.5f,0.0f);
                                vlbr.color=new Color(1.0f,0.5f,0.0f);
                            }
                            else
                            {
                                ledl.SetActive(true);
                                mledl.color=new Color(1.0f,0.5f,0.0f);
                                vlbl.color=new Color(1.0f,0.5f,0.0f);
                            }
                            break;
                        // BLACK only hides the LED. The material keeps its last colour, so a later
                        // colour call must set it again.
                        case "BLACK":
                            if(lori==0)
                            {
                                ledr.SetActive(false);
                            }
                            else
                            {
                                ledl.SetActive(false);
                            }
                            break;
                        default:
                            throw new PythonSharp.Exceptions.TypeError("second agrument must be 'RED' or 'GREEN' or 'YELLOW' or 'ORANGE' or 'AMBER' or 'BLACK' for "+fname[i]);
                    };
                    return null;
                }
                // Touch sensors are indices 24-27, so port=1+i%4 gives 1..4. For example, i=26
                // gives 1+2=3. The first child sensor whose port matches is used.
                if(i>=24 && i<=27)
                {
                    // Reaching the end of tss without a match means no touch sensor is on that
                    // port, and the call fails.
                    int port=1+i%4;
                    int j=0;
                    for(j=0;j<tss.Length;j++)
                        if(tss[j].port==port)
                            break;
                    if (j==tss.Length)
                        throw new PythonSharp.Exceptions.TypeError("no touch sensor connected to this port for "+fname[i]);
                    return tss[j].value;
                }
                if(i>=28 && i<=31)
                {
                    int port=1+i%4;
                    int j=0;
                    for(j=0;j<irs.Length;j++)
                        if(irs[j].port==port)
                            break;
                    if (j==irs.Length)
                        throw new PythonSharp.Exceptions.TypeError("no ir sensor connected to this port for "+fname[i]);
                    // The cast binds to the reading alone, so it is truncated before the
                    // multiplication by 1.4 and the script receives a float. For example, a
                    // reading of 10 returns 14.0.
                    return (int)irs[j].value*1.4f;
                }
                if(i>=32 && i<=35)
                {
                    int port=1+i%4;
                    int j=0;
                    for(j=0;j<uss.Length;j++)
                        if(uss[j].port==port)
                            break;
                    if (j==uss.Length)
                        throw new PythonSharp.Exceptions.TypeError("no us sensor connected to this port for "+fname[i]);
                    return uss[j].value;
                }
                // Colour sensor indices 36-39. With no argument the light level lv is returned.
                if(i>=36 && i<=39)
                {
                    int port=1+i%4;
                    int j=0;
                    for(j=0;j<cols.Length;j++)
                        if(cols[j].port==port)
                            break;
                    if (j==cols.Length)
                        throw new PythonSharp.Exceptions.TypeError("no color sensor connected to this port for "+fname[i]);
                    if (arguments==null || arguments.Count==0)
                        return cols[j].lv;
                    int colnum=0;
                    int colvalue=0;
                    // An argument that parses as 0, 1 or 2 selects rv, gv or bv. Any other number,
                    // or text that does not parse, returns 0.
                    if (int.TryParse(arguments[0].ToString(),out colnum))
                        switch(colnum)
                        {
                            case 0:colvalue=cols[j].rv;break;
                            case 1:colvalue=cols[j].gv;break;
                            case 2:colvalue=cols[j].bv;break;
                        }
                    return colvalue;
                }
                // Every remaining index 0-23 is a motor command. Here too port is 1+i%4, so motor
                // B (i=13, run_timed) is port 2. The first motor whose port matches is used.
                int portn=1+i%4;
                int mnum=0;
                for(mnum=0;mnum<motors.Length;mnum++)
                    if(motors[mnum].port==portn)
                        break;
                if (mnum==motors.Length)
                    throw new PythonSharp.Exceptions.TypeError("no motor connected to this port for "+fname[i]);
                float speed=0.0f;
                float position=0.0f;
                float time=0.0f;
                object vv;
                // speed stays 0 when speed_sp is missing or does not parse, because float.TryParse
                // writes 0 on failure. A given value is clamped to -1000..1000.
                if (namedArguments.TryGetValue("speed_sp", out vv))
                {
                    float.TryParse(vv.ToString(),out speed);
                    if (speed <-1000) speed=-1000;
                    if (speed >1000) speed=1000;
                }
                if (namedArguments.TryGetValue("position_sp", out vv))
                {
                    float.TryParse(vv.ToString(),out position);
                }
                if (namedArguments.TryGetValue("time_sp", out vv))
                {
                    float.TryParse(vv.ToString(),out time);
                }
                // stop_action is read for any motor command, even run_forever or position. An
                // unknown mode throws before the motor's mode changes. It maps coast=0, brake=1,
                // hold=2.
                if (namedArguments.TryGetValue("stop_action", out vv))
                {
                    switch(vv.ToString())
                    {
                        case "coast":motors[mnum].stopmode=0;break;
                        case "brake":motors[mnum].stopmode=1;break;
                        case "hold":motors[mnum].stopmode=2;break;
                        default:throw new PythonSharp.Exceptions.TypeError("invalid stop_action mode for "+fname[i]);
                    }
                }
                // Dispatches on the group of four. mode 1 runs freely, mode 2 runs to goalangle,
                // mode 3 runs until stoptime, and mode 0 stops.
                switch(i)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        motors[mnum].curpower=speed;
                        // speed is a fraction of maxspeed in thousandths. For example,
                        // speed_sp=500 with maxspeed 720 gives curspeed 360.
                        motors[mnum].curspeed=motors[mnum].maxspeed*(speed/1000.0f);
                        motors[mnum].mode=1;
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        motors[mnum].curpower=speed;
                        motors[mnum].curspeed=motors[mnum].maxspeed*(speed/1000.0f);
                        // Absolute: goalangle becomes position_sp directly. lastcurspeed is
                        // cleared, as for the other moving modes except run_forever.
                        motors[mnum].goalangle=position;
                        motors[mnum].mode=2;
                        motors[mnum].lastcurspeed=0;
                        break;
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                        motors[mnum].curpower=speed;
                        motors[mnum].curspeed=motors[mnum].maxspeed*(speed/1000.0f);
                        // Relative: the move adds to the previous goal rather than to the current
                        // angle. A goal of 90 with position_sp=360 becomes 450.
                        motors[mnum].goalangle=motors[mnum].goalangle+position;
                        motors[mnum].mode=2;
                        motors[mnum].lastcurspeed=0;
                        break;
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                        motors[mnum].curpower=speed;
                        motors[mnum].curspeed=motors[mnum].maxspeed*(speed/1000.0f);
                        motors[mnum].mode=3;
                        motors[mnum].lastcurspeed=0;
                        // Deadline in System.Environment.TickCount milliseconds. With
                        // time_sp=10000 and a tick count of 5000, stoptime is 15000. time_sp is
                        // truncated to int first.
                        motors[mnum].stoptime=System.Environment.TickCount+(int)time;
                        break;
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                        // stop only sets mode 0. How the motor halts follows its stopmode, which
                        // this same call may just have changed through stop_action.
                        motors[mnum].mode=0;
                        break;
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                        // position returns the current angle truncated to an int. Every other
                        // motor command returns null.
                        return (int)motors[mnum].currentangle;
                }
                return null;
            }
        }
        // Reached only when name matched no entry in fname.
        return null;
    }

    /// <summary>
    /// Fills result with the text of a block's current value, for debug display. It handles the
    /// value blocks at offsets +2 and +4 to +7 from scratchblockid. A missing sensor gives "0", and
    /// any exception, such as a short pccvalues array, gives "".
    /// </summary>
    void sdebuginfos(interpretor INTER,uint id,ref List<iscratch._iSi> piS,uint pos,ref string result)
    {
        try
        {
            if (id==scratchblockid+2)
            {
                int v=0;
                // pccvalues[1] holds the 0-based dropdown choice, so choice 0 ("A" or "1") is port
                // 1.
                int port=piS[(int)pos].pccvalues[1]+1;
                int j=0;
                for(j=0;j<motors.Length;j++)
                    if(motors[j].port==port)
                        break;
                if(j<motors.Length)
                {
                    v=(int)motors[j].currentangle;
                }
                result=v.ToString();
            }
            if (id==scratchblockid+4)
            {
                int v=0;
                int port=piS[(int)pos].pccvalues[1]+1;
                int j=0;
                for(j=0;j<irs.Length;j++)
                    if(irs[j].port==port)
                        break;
                if(j<irs.Length)
                {
                    // The infrared value here is shown truncated without the 1.4 factor that
                    // svalue and Apply apply.
                    v=(int)irs[j].value;
                }
                result=v.ToString();
            }
            if (id==scratchblockid+5)
            {
                int v=0;
                int port=piS[(int)pos].pccvalues[1]+1;
                int j=0;
                for(j=0;j<uss.Length;j++)
                    if(uss[j].port==port)
                        break;
                if(j<uss.Length)
                {
                    v=(int)uss[j].value;
                }
                result=v.ToString();
            }
            if (id==scratchblockid+6)
            {
                int v=0;
                // The colour block's first dropdown is the channel, so the port comes from
                // pccvalues[3].
                int port=piS[(int)pos].pccvalues[3]+1;
                int j=0;
                for(j=0;j<cols.Length;j++)
                    if(cols[j].port==port)
                        break;
                if(j<cols.Length)
                {
                    // Channel index follows the block text order Lumière, Rouge, Vert, Bleu,
                    // giving lv, rv, gv, bv. Values outside 0-3 leave v at 0.
                    switch(piS[(int)pos].pccvalues[1])
                    {
                        case 0:v=cols[j].lv;break;
                        case 1:v=cols[j].rv;break;
                        case 2:v=cols[j].gv;break;
                        case 3:v=cols[j].bv;break;
                    }
                }
                result=v.ToString();
            }
            if (id==scratchblockid+7)
            {
                int v=0;
                int port=piS[(int)pos].pccvalues[1]+1;
                int j=0;
                for(j=0;j<tss.Length;j++)
                    if(tss[j].port==port)
                        break;
                if(j<tss.Length)
                {
                    // The touch state is shown as 1 or 0.
                    v=(tss[j].value)?1:0;
                }
                result=v.ToString();
            }
        }
        catch(System.Exception)
        {
            // Any failure while reading the block clears the text rather than propagating.
            result="";
        }
    }

    /// <summary>
    /// Boolean value callback used by the block interpreter. Only the touch block
    /// (scratchblockid+7) is answered, and v is false when no touch sensor has the selected port.
    /// For other ids v is left untouched.
    /// </summary>
    void bvalue(interpretor INTER,uint id,ref iscratch._iS piS,ref bool v,uint pos,uint valuepos)
    {
        if (id==scratchblockid+7)
        {
            v=false;
            int port=piS._iSis[(int)pos].pccvalues[1]+1;
            int j=0;
            for(j=0;j<tss.Length;j++)
                if(tss[j].port==port)
                    break;
            if(j<tss.Length)
            {
                v=tss[j].value;
            }
        }
    }

    /// <summary>
    /// Numeric value callback for the motor rotation, infrared, ultrasonic and colour blocks. It
    /// sets v to 0 first, then to the reading of the first component on the chosen port. Ids of
    /// other blocks leave v unchanged.
    /// </summary>
    void svalue(interpretor INTER,uint id,ref iscratch._iS piS,ref double v,uint pos,uint valuepos)
    {
        if (id==scratchblockid+2)
        {
            v=0;
            int port=piS._iSis[(int)pos].pccvalues[1]+1;
            int j=0;
            for(j=0;j<motors.Length;j++)
                if(motors[j].port==port)
                    break;
            if(j<motors.Length)
            {
                v=(int)motors[j].currentangle;
            }
        }
        if (id==scratchblockid+4)
        {
            v=0;
            int port=piS._iSis[(int)pos].pccvalues[1]+1;
            int j=0;
            for(j=0;j<irs.Length;j++)
                if(irs[j].port==port)
                    break;
            if(j<irs.Length)
            {
                // Infrared is multiplied by 1.4 before truncation, so a reading of 10.7 gives
                // (int)14.98 = 14.
                v=(int)(irs[j].value*1.4f);
            }
        }
        if (id==scratchblockid+5)
        {
            v=0;
            int port=piS._iSis[(int)pos].pccvalues[1]+1;
            int j=0;
            for(j=0;j<uss.Length;j++)
                if(uss[j].port==port)
                    break;
            if(j<uss.Length)
            {
                v=(int)uss[j].value;
            }
        }
        if (id==scratchblockid+6)
        {
            v=0;
            // As in sdebuginfos, the port of the colour block is in pccvalues[3] and the channel
            // in pccvalues[1].
            int port=piS._iSis[(int)pos].pccvalues[3]+1;
            int j=0;
            for(j=0;j<cols.Length;j++)
                if(cols[j].port==port)
                    break;
            if(j<cols.Length)
            {
                switch(piS._iSis[(int)pos].pccvalues[1])
                {
                    case 0:v=cols[j].lv;break;
                    case 1:v=cols[j].rv;break;
                    case 2:v=cols[j].gv;break;
                    case 3:v=cols[j].bv;break;
                }
            }
        }
    }

    /// <summary>
    /// Executes the three command blocks: run motor at a speed (+0), turn motor by degrees (+1),
    /// and set an LED colour (+3). Each finishes immediately. It passes control to next when there
    /// is one, resets the block's stat, then applies the effect. Ids of other blocks are ignored.
    /// </summary>
    void externcycle(interpretor INTER,uint id,ref iscratch._iS piS,ref int tobeactivated,int next,int count)
    {
        if (id==scratchblockid)
        {
            // next=-1 leaves tobeactivated as the caller set it.
            if (next!=-1)
                tobeactivated=next;
            // The stat is reset on a copy of the block entry, and the copy is stored back at the
            // same index before its fields are read.
            iscratch._iSi scc=piS._iSis[count];
            INTER.setstat(ref scc.stat,0);
            piS._iSis[count]=scc;
            int port=piS._iSis[count].pccvalues[1]+1;
            int j=0;
            for(j=0;j<motors.Length;j++)
                if(motors[j].port==port)
                    break;
            if(j<motors.Length)
            {
                // Argument slot 3 is the speed field of the block, evaluated by the interpreter.
                // It is used as thousandths of maxspeed, like speed_sp, but without clamping to
                // ±1000.
                float speed=(float)INTER.computevalue(ref piS,(uint)count,3);
                motors[j].curpower=speed;
                motors[j].curspeed=motors[j].maxspeed*(speed/1000.0f);
                motors[j].mode=1;
            }
        }
        if (id==scratchblockid+1)
        {
            if (next!=-1)
                tobeactivated=next;
            iscratch._iSi scc=piS._iSis[count];
            INTER.setstat(ref scc.stat,0);
            piS._iSis[count]=scc;
            int port=piS._iSis[count].pccvalues[1]+1;
            int j=0;
            for(j=0;j<motors.Length;j++)
                if(motors[j].port==port)
                    break;
            if(j<motors.Length)
            {
                float speed=(float)INTER.computevalue(ref piS,(uint)count,3);
                // Slot 5 is the degrees field. It is added to goalangle, so it turns relative to
                // the previous goal, as run_to_rel_pos does.
                float position=(float)INTER.computevalue(ref piS,(uint)count,5);
                motors[j].curspeed=motors[j].maxspeed*(speed/1000.0f);
                motors[j].goalangle=motors[j].goalangle+position;
                motors[j].mode=2;
            }
        }
        if (id==scratchblockid+3)
        {
            if (next!=-1)
                tobeactivated=next;
            iscratch._iSi scc=piS._iSis[count];
            INTER.setstat(ref scc.stat,0);
            piS._iSis[count]=scc;
            // For the LED block, pccvalues[1] is the side: 0 is the right LED and 1 the left,
            // matching the DROITE;GAUCHE order. Other values do nothing.
            int port=piS._iSis[count].pccvalues[1];
            if(port==0 || port==1)
            {
                // pccvalues[3] is the colour, in the order of the block's list ROUGE, VERT, JAUNE,
                // ORANGE, AMBRE, NOIR. The RGB values are the same as in Apply.
                switch(piS._iSis[count].pccvalues[3])
                {
                    case 0:
                        if(port==0)
                        {
                            ledr.SetActive(true);
                            mledr.color=new Color(1.0f,0.0f,0.0f);
                            vlbr.color=new Color(1.0f,0.0f,0.0f);
                        }
                        else
                        {
                            ledl.SetActive(true);
                            mledl.color=new Color(1.0f,0.0f,0.0f);
                            vlbl.color=new Color(1.0f,0.0f,0.0f);
                        }
                        break;
                    case 1:
                        if(port==0)
                        {
                            ledr.SetActive(true);
                            mledr.color=new Color(0.0f,1.0f,0.0f);
                            vlbr.color=new Color(0.0f,1.0f,0.0f);
                        }
                        else
                        {
                            ledl.SetActive(true);
                            mledl.color=new Color(0.0f,1.0f,0.0f);
                            vlbl.color=new Color(0.0f,1.0f,0.0f);
                        }
                        break;
                    case 2:
                        if(port==0)
                        {
                            ledr.SetActive(true);
                            mledr.color=new Color(1.0f,1.0f,0.0f);
                            vlbr.color=new Color(1.0f,1.0f,0.0f);
                        }
                        else
                        {
                            ledl.SetActive(true);
                            mledl.color=new Color(1.0f,1.0f,0.0f);
                            vlbl.color=new Color(1.0f,1.0f,0.0f);
                        }
                        break;
                    case 3:
                        if(port==0)
                        {
                            ledr.SetActive(true);
                            mledr.color=new Color(1.0f,0.75f,0.0f);
                            vlbr.color=new Color(1.0f,0.75f,0.0f);
                        }
                        else
                        {
                            ledl.SetActive(true);
                            mledl.color=new Color(1.0f,0.75f,0.0f);
                            vlbl.color=new Color(1.0f,0.75f,0.0f);
                        }
                        break;
                    case 4:
                        if(port==0)
                        {
                            ledr.SetActive(true);
                            mledr.color=new Color(1.0f,0.5f,0.0f);
                            vlbr.color=new Color(1.0f,0.5f,0.0f);
                        }
                        else
                        {
                            ledl.SetActive(true);
                            mledl.color=new Color(1.0f,0.5f,0.0f);
                            vlbl.color=new Color(1.0f,0.5f,0.0f);
                        }
                        break;
                    // Index 5 (NOIR) hides the LED without changing its colour.
                    case 5:
                        if(port==0)
                        {
                            ledr.SetActive(false);
                        }
                        else
                        {
                            ledl.SetActive(false);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Appends this brick's eight block definitions to blks, one per line, and advances blkids past
    /// them. Each line reads kind#2#&lt;hex id&gt;#&lt;text with {V...} fields&gt;#&lt;two colour
    /// codes&gt;. The first id is kept in scratchblockid, and the other block methods rely on the
    /// fixed order of the eight lines for their offsets.
    /// </summary>
    void getscratchblockandcats(ref int blkids,ref string cats,ref string blks)
    {
        misubdevice msd=gameObject.GetComponent<misubdevice>();
        if (blks.Length>0)
            blks=blks+"\r\n";
        // Ids are written in lowercase hexadecimal, so blkids 26 appears as "1a".
        blks=blks+"regular#2#"+blkids.ToString("x")+"#";
        blks=blks+language.gettranslation("Activer moteur")+" {V[A;B;C;D]:A} "+language.gettranslation("à la vitesse")+" {V:1000}";
        blks=blks+"#706025#e6bf4c";
        // Saved after the first line is built, so the +0 to +7 offsets count from the first block.
        scratchblockid=blkids;
        blkids++;
        if (blks.Length>0)
            blks=blks+"\r\n";
        blks=blks+"regular#2#"+blkids.ToString("x")+"#";
        blks=blks+language.gettranslation("Activer moteur")+" {V[A;B;C;D]:A} "+language.gettranslation("à la vitesse")+" {V:1000} "+language.gettranslation("faire tourner de")+" {V:360} "+language.gettranslation("degrés");
        blks=blks+"#706025#e6bf4c";
        blkids++;
        if (blks.Length>0)
            blks=blks+"\r\n";
        // A "value" kind block returns a number and is answered by svalue. The "bvalue" block at
        // +7 is answered by bvalue.
        blks=blks+"value#2#"+blkids.ToString("x")+"#";
        blks=blks+language.gettranslation("Rotation moteur")+" {V[A;B;C;D]:A}";
        blks=blks+"#706025#e6bf4c";
        blkids++;
        if (blks.Length>0)
            blks=blks+"\r\n";
        blks=blks+"regular#2#"+blkids.ToString("x")+"#";
        // The LED block at +3 is handled in externcycle. Its dropdowns supply pccvalues[1] (side)
        // and pccvalues[3] (colour).
        blks=blks+language.gettranslation("Définir couleur led")+" "+language.gettranslation("{V[DROITE;GAUCHE]:DROITE} à {V[ROUGE;VERT;JAUNE;ORANGE;AMBRE;NOIR]:ROUGE}");
        blks=blks+"#706025#e6bf4c";
        blkids++;
        if (blks.Length>0)
            blks=blks+"\r\n";
        blks=blks+"value#2#"+blkids.ToString("x")+"#";
        blks=blks+language.gettranslation("Valeur capteur infrarouge")+" {V[1;2;3;4]:1}";
        blks=blks+"#706025#e6bf4c";
        blkids++;
        if (blks.Length>0)
            blks=blks+"\r\n";
        blks=blks+"value#2#"+blkids.ToString("x")+"#";
        blks=blks+language.gettranslation("Valeur capteur ultrason")+" {V[1;2;3;4]:1}";
        blks=blks+"#706025#e6bf4c";
        blkids++;
        if (blks.Length>0)
            blks=blks+"\r\n";
        blks=blks+"value#2#"+blkids.ToString("x")+"#";
        // The channel dropdown comes before the port here, which is why the colour handlers read
        // the port from pccvalues[3].
        blks=blks+language.gettranslation("Valeur {V[Lumière;Rouge;Vert;Bleu]:Lumière} capteur de couleur")+" {V[1;2;3;4]:1}";
        blks=blks+"#706025#e6bf4c";
        blkids++;
        if (blks.Length>0)
            blks=blks+"\r\n";
        // The touch block is the only boolean block and must stay last, at offset +7.
        blks=blks+"bvalue#2#"+blkids.ToString("x")+"#";
        blks=blks+language.gettranslation("Valeur capteur tactile")+" {V[1;2;3;4]:1}";
        blks=blks+"#706025#e6bf4c";
        blkids++;
    }

    /// <summary>
    /// Opens the shared file browser in file mode, limited to .png, in the current UI language.
    /// doloadvignette is the callback for the picked path.
    /// </summary>
    public static void loadvignette()
    {
        string[] extensions={".png"};
        SimpleFileBrowser.FileBrowser.reset();
        SimpleFileBrowser.FileBrowserHelpers.Mode=SimpleFileBrowser.FileBrowser.PickMode.Files;
        SimpleFileBrowser.FileBrowser.Mode=SimpleFileBrowser.FileBrowser.PickMode.Files;
        SimpleFileBrowser.FileBrowser.SetFilters(false,extensions);
        SimpleFileBrowser.FileBrowser.lang=language.newlang;
        SimpleFileBrowser.FileBrowser.ShowLoadDialog(doloadvignette,null,false,null,language.gettranslation("Chargement d'une vignette (png 100x100)"),language.gettranslation("Sélectionner"),language.gettranslation("Annuler"),"");
    }
    
    /// <summary>
    /// Loads the chosen PNG into the static vignette, and also into the RawImage under the parent
    /// of uiprop.activeo when one is found. Any read or decode error is logged instead of thrown.
    /// </summary>
    public static void doloadvignette(string path,bool exist,bool delete,bool ro,int id)
    {
        try
        {
            byte[] imageBytes = System.IO.File.ReadAllBytes(path);
            vignette=new Texture2D(100,100);
            // Texture2D.LoadImage resizes the texture to the decoded image, so the 100×100 passed
            // to the constructor is only the initial size.
            vignette.LoadImage(imageBytes);
            // The preview is updated only when a property object is active and has a parent.
            // Otherwise only the static texture changes.
            if (uiprop.activeo !=null && uiprop.activeo.transform.parent !=null)
            {
                GameObject go=uiprop.activeo.transform.parent.gameObject;
                if(go!=null)
                {
                    RawImage ri=go.GetComponentInChildren<RawImage>();
                    if (ri!=null)
                    {
                        // The RawImage gets its own texture decoded from the same bytes, separate
                        // from the static vignette.
                        ri.texture=new Texture2D(100,100);
                        ((Texture2D)ri.texture).LoadImage(imageBytes);
                        if(((Texture2D)ri.texture).height!=100 || ((Texture2D)ri.texture).width!=100)
                            language.gettranslation("Impossible de charger la vignette");
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // The translated failure message is written to the Unity log together with the
            // exception text.
            Debug.LogError(language.gettranslation("Impossible de charger la vignette")+" : "+ex.ToString() );
        }
    }

    /// <summary>
    /// Component types this object persists. Start hands the array to landsdef when that component
    /// is present.
    /// </summary>
    static System.Type[] componentstobesaved=new System.Type[]{typeof(midevice),typeof(misubdevice),typeof(msubsystem),typeof(Transform),typeof(Rigidbody),typeof(sublegoev3brick)};

    /// <summary>
    /// Editable property list returned by getprops. Each entry binds a component type and property
    /// name to French and English labels. Two entries both target localScale with different special
    /// values. Start sets go on every entry to this object.
    /// </summary>
    props.prop[] props=new props.prop[]{
        new props.prop(){type=typeof(midevice),propertyname="catname",name_fr="Catégorie",name_en="Category",prefabindex=4,linkedpropindex=-1},
        new props.prop(){type=typeof(Transform),propertyname="localPosition",name_fr="Position (m)",name_en="Position (m)",prefabindex=0,linkedpropindex=-1},
        new props.prop(){type=typeof(Transform),propertyname="localRotation",name_fr="Rotation (degrés)",name_en="Rotation (degrees)",prefabindex=0,linkedpropindex=-1},
        new props.prop(){type=typeof(Transform),propertyname="localScale",name_fr="Echelle",name_en="Scale",prefabindex=0,special=1,linkedpropindex=3},
        new props.prop(){type=typeof(Transform),propertyname="localScale",name_fr="Dimension (m)",name_en="Size (m)",prefabindex=0,special=3,linkedpropindex=2},
        new props.prop(){type=typeof(Rigidbody),propertyname="mass",name_fr="Masse (Kg)",name_en="Mass (Kg)",prefabindex=1,special=0,linkedpropindex=-1},
        new props.prop(){type=typeof(msubsystem),propertyname="visibility",name_fr="Visible",name_en="Visible",prefabindex=2,special=0,linkedpropindex=0},
        new props.prop(){type=typeof(sublegoev3brick),propertyname="vignettename",name_fr="Charger la vignette",name_en="Load vignette",prefabindex=7,special=0,linkedpropindex=0},
        };

        /// <summary>
        /// Registered on mbs as _externgetprops and returns the same array each time.
        /// </summary>
        props.prop[] getprops()
        {
            return props;
        }

        /// <summary>
        /// Makes the MeshCollider use the current mesh, but only when both components exist.
        /// </summary>
        void coldstart()
        {
            MeshFilter mf=GetComponent<MeshFilter>();
            MeshCollider mc=GetComponent<MeshCollider>();
            if (mf && mc)
                mc.sharedMesh=mf.mesh;
        }

        /// <summary>
        /// Called through mbs when the object is spawned. It names the device "ev3", then refuses a
        /// parented object by returning -1 with a translated message. Otherwise it places the brick
        /// at local (0,1,0), runs coldstart and returns 0 with an empty error.
        /// </summary>
        int spawned(out string error)
        {
            midevice MD=GetComponent<midevice>();
            MD.devicename="ev3";
            // devicename is already set before this check, so it is written even when spawning is
            // refused.
            if(transform.parent!=null)
            {
                error=language.gettranslation("Un corps ne doit pas avoir d'objet parent");
                return -1;
            }

            // y=1 puts the brick one metre up in its parent space. Since there is no parent, that
            // is world space.
            Vector3 v=new Vector3(0.0f,1.0f,0.0f);
            transform.localPosition=v;

            coldstart();
            error="";
            return 0;
        }

        /// <summary>
        /// Turns both LEDs off when the simulation stops. Motor state is left to reset.
        /// </summary>
        void stop()
        {
            ledl.SetActive(false);
            ledr.SetActive(false);
        }

        /// <summary>
        /// Zeroes power, mode, angle and both speed fields of every cached motor. goalangle and
        /// stopmode are kept. motors is filled by play, so this must come after it.
        /// </summary>
        void reset()
        {
            for(int i=0;i<motors.Length;i++)
            {
                motors[i].curpower=0.0f;
                motors[i].mode=0;
                motors[i].currentangle=0.0f;
                motors[i].curspeed=0.0f;
                motors[i].lastcurspeed=0.0f;
            }
        }

        /// <summary>
        /// Starts a run with both LEDs off and re-collects every motor and sensor below this
        /// object. Ports are looked up in these arrays from here on. It also readies the Rigidbody.
        /// </summary>
        void play()
        {
                ledl.SetActive(false);
                ledr.SetActive(false);
                // Each sensor family is gathered from the whole child hierarchy. Two components on
                // the same port are not rejected, and lookups take the first.
                motors=gameObject.GetComponentsInChildren<sublegoev3motor>();
                tss=gameObject.GetComponentsInChildren<sublegoev3touchsensor>();
                irs=gameObject.GetComponentsInChildren<sublegoev3irsensor>();
                uss=gameObject.GetComponentsInChildren<sublegoev3ussensor>();
                cols=gameObject.GetComponentsInChildren<sublegoev3colorsensor>();
                Rigidbody rb=GetComponent<Rigidbody>();
                if (rb)
                {
                    // A mass below 0.0001 kg makes the body kinematic, so it is not moved by
                    // physics. Any larger mass makes it simulated.
                    if (rb.mass<0.0001)
                    {
                        rb.isKinematic=true;
                    }
                    else
                    {
                        rb.isKinematic=false;
                    }
                    // Clears leftover motion so every run starts from rest.
                    rb.velocity=new Vector3(0.0f,0.0f,0.0f);
                    rb.angularVelocity=new Vector3(0.0f,0.0f,0.0f);
                }
        }

        // Start is called before the first frame update
        void Start()
        {
            // Renderer.material gives this renderer its own material instance, so recolouring an
            // LED does not touch other objects using the same material. ledr and ledl must be
            // assigned, or Start fails here.
            mledr=ledr.GetComponent<Renderer>().material;
            mledl=ledl.GetComponent<Renderer>().material;            
            // landsdef is optional. When present it is told which components to save.
            landsdef ld=GetComponent<landsdef>();
            if(ld)
                ld.componentstobesaved=componentstobesaved;
            // Each property entry needs the object it edits, and that is this GameObject.
            for(int i=0;i<props.Length;i++)
                props[i].go=gameObject;
            // The scene-editing callbacks are hooked only when mbs is assigned. Without it the
            // brick never spawns, plays or stops through the subsystem.
            if (mbs)
            {
                mbs._externspawned+=spawned;
                mbs._externcoldstart+=coldstart;
                mbs._externgetprops+=getprops;
                mbs._externplay+=play;
                mbs._externstop+=stop;
                mbs._externinitialize+=initialize;
                mbs._externrefresh+=refresh;
            }
            // Defers the link to substub to Update, which searches transform.root.
            pleaselinktostub=1;
        }

        // Update is called once per frame
        void Update()
        {
            // Runs once pleaselinktostub has been set by Start and until it drops back to 0.
            if (pleaselinktostub>0)
            {
                // Searched again every frame until the root carries a substub. Then the counter
                // falls to 0 and the search stops.
                sbs=transform.root.GetComponent<substub>();
                if (sbs)
                {
                    // Reaching 0 registers every program-facing method exactly once. After that
                    // the outer test fails and Update does nothing.
                    if(--pleaselinktostub==0)
                    {
                        {
                            sbs._externgetnetworkpacketlen+=this.getnetworkpacketlen;
                            sbs._externgetnetworkpacket+=this.getnetworkpacket;
                            sbs._externreceivenetworkpacket+=this.receivenetworkpacket;
                            sbs.sgetscratchblockandcats+=this.getscratchblockandcats;
                            sbs.sexterncycle+=this.externcycle;
                            sbs.sexternvalue+=this.svalue;
                            sbs.sexternbvalue+=this.bvalue;
                            sbs.sexternreset+=this.reset;
                            sbs.sgetstartprog+=this.getstartprog;
                            sbs.saddpfunctions+=this.addpfunctions;
                            sbs.simportloaded+=this.importloaded;
                            sbs.sgetpwords+=this.getpwords;
                            sbs.sgetrkeywords+=this.getrkeywords;
                            sbs.sexterndebuginfos+=this.sdebuginfos;
                            sbs.sexterntouis+=this.touis;
                            sbs.sexterntouis2+=this.touis2;
                            sbs.sexternfromuis+=this.fromuis;

                        }
                    }
                }
            }

        }

        /// <summary>
        /// Reserves 28 bytes per packet: 3 floats of 4 bytes for position and 4 floats of 4 bytes
        /// for rotation. forsending is not used.
        /// </summary>
        public void getnetworkpacketlen(bool forsending, ref int len)
        {
            // The length is added to len, so several components can size one packet together.
            len=len+(4*3)+(4*4);
        }

        /// <summary>
        /// Writes world position, then rotation. receivenetworkpacket reads them back in this order
        /// and size.
        /// </summary>
        public void getnetworkpacket(ref byte[] b)
        {
            talsaromain.push(ref b,transform.position);
            talsaromain.push(ref b,transform.rotation);
        }

        /// <summary>
        /// Applies a received position and rotation, but only when at least the 28 bytes written by
        /// getnetworkpacket remain after pos. A shorter tail is ignored.
        /// </summary>
        public void receivenetworkpacket(byte[] b,ref int pos,int len)
        {
            // len-pos is the unread remainder. For example, len 100 with pos 80 leaves 20, which
            // is too short, so nothing changes.
            if((len-pos)>=(4*3)+(4*4))
            {
                Vector3 nv=new Vector3(0.0f,0.0f,0.0f);
                talsaromain.pop(ref b,ref pos,ref nv);
                transform.position=new Vector3(nv.x,nv.y,nv.z);
                Quaternion nqu=new Quaternion();
                talsaromain.pop(ref b,ref pos,ref nqu);
                transform.rotation=new Quaternion(nqu.x,nqu.y,nqu.z,nqu.w);
            }
        }

        /// <summary>
        /// Hooked on mbs as _externinitialize; it has nothing to set up.
        /// </summary>
        void initialize()
        {
        }

        void refresh()
        {
        }

        void fromuis()
        {
        }
        
        /// <summary>
        /// Refreshes the status panels. All four slots of each family are reset to grey first, then
        /// every cached component whose port is 1..4 writes its text and tints its panel. Slots for
        /// empty ports therefore stay grey, and components on other ports are skipped.
        /// </summary>
        void touis()
        {
            // Grey means no motor on that port. A motor found later in the loop overwrites it.
            for(int i=0;i<4;i++)
            {
                motpanels[i].color = new Color(0.5f,0.5f,0.5f,0.5f);
                motpospanels[i].color = new Color(0.5f,0.5f,0.5f,0.5f);
            }
            for(int i=0;i<motors.Length;i++)
            {
                int p=motors[i].port;
                // p-1 turns ports 1..4 into the indices 0..3 of the UI arrays.
                if (p>0 && p<=4)
                {
                    motvals[p-1].text=motors[i].curpower.ToString();
                    // The "00000" format pads the angle to five digits, so 42 shows as "00042°".
                    motposvals[p-1].text=motors[i].currentangle.ToString("00000")+"°";
                    motpospanels[p-1].color = new Color(0.0f,0.1f,0.0f,0.5f);
                    if (motors[i].curpower>=0)
                    {
                        // Forward power tints the panel blue in proportion to power. Reverse tints
                        // it red, so curpower -500 gives red 0.5.
                        float _v=motors[i].curpower/1000.0f;
                        motpanels[p-1].color = new Color(0.0f,0.0f,_v,0.5f);
                    }
                    else
                    {
                        float _v=-motors[i].curpower/1000.0f;
                        motpanels[p-1].color = new Color(_v,0.0f,0.0f,0.5f);
                    }
                }
            }
            for(int i=0;i<4;i++)
            {
                uspanels[i].color = new Color(0.5f,0.5f,0.5f,0.5f);
            }
            for(int i=0;i<uss.Length;i++)
            {
                int p=uss[i].port;
                if (p>0 && p<=4)
                {
                    usvals[p-1].text=uss[i].value.ToString();
                    // The ultrasonic tint is brighter green for lower readings. A value of 51
                    // gives 1-51/255 = 0.8.
                    float _g=1.0f-(uss[i].value/255.0f);
                    uspanels[p-1].color = new Color(0.0f,_g,0.0f,0.5f);
                }
            }
            for(int i=0;i<4;i++)
            {
                copanels[i].color = new Color(0.5f,0.5f,0.5f,0.5f);
            }
            for(int i=0;i<cols.Length;i++)
            {
                int p=cols[i].port;
                if (p>0 && p<=4)
                {
                    covals[p-1].text="R="+cols[i].rv.ToString()+" G="+cols[i].gv.ToString()+"\nB="+cols[i].bv.ToString()+" L="+cols[i].lv.ToString();
                    // Each channel is divided by 512, so rv 256 gives a red component of 0.5.
                    copanels[p-1].color = new Color((cols[i].rv / 512.0f),(cols[i].gv / 512.0f),(cols[i].bv / 512.0f),0.5f);
                }
            }
            for(int i=0;i<4;i++)
            {
                irpanels[i].color = new Color(0.5f,0.5f,0.5f,0.5f);
            }
            for(int i=0;i<irs.Length;i++)
            {
                int p=irs[i].port;
                if (p>0 && p<=4)
                {
                    // The infrared text shows the reading times 1.4, like svalue. The tint uses
                    // the raw reading against 255.
                    irvals[p-1].text=(irs[i].value*1.4f).ToString();
                    float _g=1.0f-(irs[i].value/255.0f);
                    irpanels[p-1].color = new Color(0.0f,_g,0.0f,0.5f);
                }
            }
            for(int i=0;i<4;i++)
            {
                topanels[i].color = new Color(0.5f,0.5f,0.5f,0.5f);
            }
            for(int i=0;i<tss.Length;i++)
            {
                int p=tss[i].port;
                if (p>0 && p<=4)
                {
                    tovals[p-1].text=(tss[i].value)?"1":"0";
                    // A pressed touch sensor shows "1" on full green. A released one shows "0" on
                    // black.
                    float _g=(tss[i].value)?1:0;
                    topanels[p-1].color = new Color(0.0f,_g,0.0f,0.5f);
                }
            }
        }

        void touis2()
        {
        }

}
