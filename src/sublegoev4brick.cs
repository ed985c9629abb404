/*
 * Simulates a programmable brick with up to six ports, driving the motors, distance sensors and
 * color sensors found among its children from Python calls or scratch-like blocks, and mirroring
 * their state on UI panels and a 5x5 LED matrix. Start registers lifecycle hooks on the
 * msubsystem, and Update later hooks interpreter and network callbacks onto the substub at the
 * root once one is found. play fills the motors, dis and cols arrays, which touis, Apply, stop,
 * reset and the block handlers all search by port, so play must run before any of them.
 * addpfunctions fills the fname and fname2 tables that getrkeywords and Apply index, so it must
 * run before both. Text from the show call or the display block goes into tobedisplayed, and
 * FixedUpdate draws it on the LEDs one step every 200 ms.
 */
using PythonSharp;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Implements IFunction because addpfunctions binds every generated interpreter name to this
/// object, so each of those Python calls arrives in Apply with the name that was called.
/// </summary>
public class sublegoev4brick : MonoBehaviour, PythonSharp.Language.IFunction {

  // external functions starts here
  private props.prop[] props=new props.prop[] {

    new props.prop{type=typeof(midevice),propertyname="catname",name_fr="Catégorie",name_en="Category",prefabindex=4,linkedpropindex=-1},
    new props.prop{type=typeof(Transform),propertyname="localPosition",name_fr="Position (m)",name_en="Position (m)",prefabindex=0,linkedpropindex=-1},
    new props.prop{type=typeof(Transform),propertyname="localRotation",name_fr="Rotation (degrés)",name_en="Rotation (degrees)",prefabindex=0,linkedpropindex=-1},
    new props.prop{type=typeof(Transform),propertyname="localScale",name_fr="Echelle",name_en="Scale",prefabindex=0,special=1,linkedpropindex=3},
    new props.prop{type=typeof(Transform),propertyname="localScale",name_fr="Dimension (m)",name_en="Size (m)",prefabindex=0,special=3,linkedpropindex=2},
    new props.prop{type=typeof(Rigidbody),propertyname="mass",name_fr="Masse (Kg)",name_en="Mass (Kg)",prefabindex=1,special=0,linkedpropindex=-1},
    new props.prop{type=typeof(msubsystem),propertyname="visibility",name_fr="Visible",name_en="Visible",prefabindex=2,special=0,linkedpropindex=0},
    new props.prop{type=typeof(sublegoev4brick),propertyname="vignettename",name_fr="Charger la vignette",name_en="Load vignette",prefabindex=7,special=0,linkedpropindex=0},
    };

  // overriding default componentstobesaved, since base.Start() in misubdevice in called after
  private static Type[] componentstobesaved=new Type[]{typeof(midevice),typeof(misubdevice),typeof(msubsystem),typeof(Transform),typeof(Rigidbody),typeof(sublegoev4brick)};

  /// <summary>
  /// Last interpreter passed to addpfunctions, kept so its environment can receive the generated
  /// names.
  /// </summary>
  private Machine machine;

  /// <summary>
  /// Handed to msubsystem through _externgetprops; Start has already set go on every entry to this
  /// object before the hook can be called.
  /// </summary>
  private props.prop[] getprops() {
    return props;
  }

  // this is the same as spawned, except that it is called at player startup
  void coldstart() {
    // if collider, must set the shared mesh
    MeshFilter MF=this.GetComponent<MeshFilter>();
    // The collider gets the same mesh as the filter, so collisions follow the rendered shape;
    // nothing changes unless both components exist.
    MeshCollider MC=this.GetComponent<MeshCollider>();
    if (MF && MC) MC.sharedMesh=MF.mesh;
  }

  // called when instance is spawned or at the beginning of the game
  int spawned(out string error) {

    // The device name is set before the parent check, so even a rejected spawn leaves it as "ev4".
    midevice MD=GetComponent<midevice>();
    MD.devicename="ev4";

    // A brick must be a root object; a parent makes the spawn fail with -1 and a translated
    // message.
    if(this.transform.parent!=null) {
      error=language.gettranslation("Un corps ne doit pas avoir d'objet parent");
      return -1;
    }

    // on relache l'objet à un mètre en hauteur
    this.transform.localPosition=new Vector3(0,1,0);

    // coldstart -> create the mesh butt for collisions
    coldstart();

    // Success is signalled by 0 together with an empty error string.
    error="";
    return 0;
  }

  // called when pressed stop button
  void stop() {
    // blue led off
    for(int i=0;i<dis.Length;i++) {
      // All four lights of each distance sensor are switched off on stop; dis is the array filled
      // by play.
      dis[i].lights[0].SetActive(false);
      dis[i].lights[1].SetActive(false);
      dis[i].lights[2].SetActive(false);
      dis[i].lights[3].SetActive(false);
    }
    // Stop also blanks the LED matrix, but tobedisplayed is not cleared, so FixedUpdate can keep
    // drawing a pending message.
    clear();
  }

  // called to reset, used only by scratch-like languages
  private void reset() {

    // stop all motors
    for(int i=0;i<motors.Length;i++) {
      // Each motor loses its power, mode, angle and both speeds; goalangle and stopmode keep their
      // values, so a later relative move adds to the old goal.
      motors[i].curpower=0;
      motors[i].mode=0;
      motors[i].currentangle=0;
      motors[i].curspeed=0;
      motors[i].lastcurspeed=0;
    }

  }

  private void play() {
    // Children are looked up again on every play, so parts added or removed while stopped are
    // seen; each array is later searched by its entries' port field.
    motors=this.GetComponentsInChildren<sublegoev4motor>();
    dis=this.GetComponentsInChildren<sublegoev4distancesensor>();
    cols=this.GetComponentsInChildren<sublegoev4colorsensor>();

    Rigidbody RI=this.GetComponent<Rigidbody>();
    if (RI) {
      // A mass below 0.0001 makes the body kinematic; for example mass 0 stays put while mass 1.2
      // falls under physics. Both velocities are zeroed either way so no motion carries over from
      // a previous run.
      if (RI.mass<0.0001) RI.isKinematic=true;
      else RI.isKinematic=false;
      RI.velocity=new Vector3(0,0,0);
      RI.angularVelocity=new Vector3(0,0,0);
    }
  }

  /// <summary>
  /// Listed in props as the "vignettename" property, which shows the load-vignette entry.
  /// </summary>
  public string vignettename;
  /// <summary>
  /// Static, so one texture is shared by every brick; doloadvignette replaces it.
  /// </summary>
  public static Texture2D vignette;

  // called when the script is first called
  void Start() {
    // landsdef is given this class's list of components to save, replacing its default list.
    landsdef LD=GetComponent<landsdef>();
    if (LD) LD.componentstobesaved=componentstobesaved;

    // update the props from this
    for(int i=0;i<props.Length;i++) props[i].go=this.gameObject;

    // initialize and refresh are wrapped in the externstop delegate type, which matches their
    // parameterless void signature.
    if (mbs!=null) {
      mbs._externspawned+=new msubsystem.externspawned(spawned);
      mbs._externcoldstart+=new msubsystem.externcoldstart(coldstart);
      mbs._externgetprops+=new msubsystem.externgetprops(getprops);
      mbs._externplay+=new msubsystem.externplay(play);
      mbs._externstop+=new msubsystem.externstop(stop);
      mbs._externinitialize+=new msubsystem.externstop(initialize);
      mbs._externrefresh+=new msubsystem.externstop(refresh);
    }

    // Linking to substub is deferred to Update, since the root may not carry a substub when Start
    // runs.
    pleaselinktostub=1;
  }


  /// <summary>
  /// Positive while the substub hooks are still pending; it reaches 0 once and then stays there.
  /// </summary>
  int pleaselinktostub=0;
  /// <summary>
  /// Each frame with a pending link searches the root for substub; with a start value of 1 the
  /// hooks are added on the first frame that finds one, and only that once.
  /// </summary>
  void Update() {
    if (pleaselinktostub>0) {
      sbs=this.transform.root.GetComponent<substub>();
      if (sbs) {
        pleaselinktostub--;
        if (pleaselinktostub==0) {
          sbs.sexterndebuginfos+=new substub.is_externdebuginfos(sdebuginfos);
          sbs._externgetnetworkpacketlen+=new substub.externgetnetworkpacketlen(getnetworkpacketlen);
          sbs._externgetnetworkpacket+=new substub.externgetnetworkpacket(getnetworkpacket);
          sbs._externreceivenetworkpacket+=new substub.externreceivenetworkpacket(receivenetworkpacket);
          sbs.sgetscratchblockandcats+=new substub.ips_getscratchblocksandcats(getscratchblockandcats);
          sbs.sexterncycle+=new substub.ips_externcycle(externcycle);
          sbs.sexternvalue+=new substub.ips_externvalue(svalue);
          sbs.sgetstartprog+=new substub.ips_getstartprog(getstartprog);
          sbs.saddpfunctions+=new substub.ips_addpfunctions(addpfunctions);
          sbs.simportloaded+=new substub.ips_importloaded(importloaded);
          sbs.sgetpwords+=new substub.ips_getpwords(getpwords);
          sbs.sgetrkeywords+=new substub.ips_getrkeywords(getrkeywords);
          sbs.sexternreset+=new substub._externreset(reset);
          sbs.sexterntouis+=new substub.ips_externtouis(touis);
          sbs.sexterntouis2+=new substub.ips_externtouis2(touis2);
          sbs.sexternfromuis+=new substub.ips_externfromuis(fromuis);
        } 
      }
    }
  }

  /// <summary>
  /// Root substub found by Update; stays null until linking succeeds.
  /// </summary>
  substub sbs=null;

  // adds the length of the network packet
  public void getnetworkpacketlen(bool forsending,ref int len) {
    // 1 vector3 for the position + 1 quaternion for the rotation
    len+=7*4;
  }
  // called to prepare data to be sent or stored, the packet must be initialized with talsaromain.init and the proper size in _getnetworkpacketlen
  public void getnetworkpacket(ref byte[] b) {
    // position lineaire
    talsaromain.push(ref b,this.transform.position);
    // Position (3 floats) is pushed before rotation (4 floats), matching the 28 bytes reserved in
    // getnetworkpacketlen and the pop order in receivenetworkpacket.
    talsaromain.push(ref b,this.transform.rotation);
  }
  /// <summary>
  /// At least 28 bytes must remain after pos; for example len 40 with pos 20 leaves 20, so nothing
  /// is read, pos does not move and the transform is left as it is.
  /// </summary>
  public void receivenetworkpacket(byte[] b,ref int pos,int len) {
    if (len-pos>=7*4) {
      // Each pop advances pos, so the rotation read starts right after the three position floats.
      Vector3 t=new Vector3(0,0,0);talsaromain.pop(ref b,ref pos,ref t);
      this.transform.position=new Vector3(t.x,t.y,t.z);
      Quaternion q=new Quaternion(0,0,0,0);talsaromain.pop(ref b,ref pos,ref q);
      this.transform.rotation=new Quaternion(q.x,q.y,q.z,q.w);
    }
  }


  /// <summary>
  /// Registered as the msubsystem initialize hook but does nothing.
  /// </summary>
  private void initialize() {
  }

  /// <summary>
  /// Registered as the msubsystem refresh hook but does nothing.
  /// </summary>
  private void refresh() {
  }

  // fromUIS called by uiprop, to transfer UIS info's to properties
  private void fromuis() {

  }
  // touis called by uiprop to know what are the infos UIS string in this instance
  private void touis() {
    // update panel with sensor values
    for(int i=0;i<6;i++) {
      // All six motor and position panels start grey with half alpha; only ports that have a motor
      // are recolored below.
      motpanels[i].color=new Color(0.5f,0.5f,0.5f,0.5f);
      motpospanels[i].color=new Color(0.5f,0.5f,0.5f,0.5f);
    }
    for(int i=0;i<motors.Length;i++) {
      // Ports are 1-based, so port 1 writes panel index 0; ports outside 1..6 are skipped.
      int j=motors[i].port;
      if (j>0 && j<=6) {
        motvals[j-1].text=motors[i].curpower.ToString();
        // The angle is shown with five digits, for example 42 becomes "00042°".
        motposvals[j-1].text=motors[i].currentangle.ToString("00000")+"°";
        motpospanels[j-1].color=new Color(0,0.1f,0,0.5f);
        if (motors[i].curpower>=0) {
          // Forward power tints the panel blue and reverse power tints it red; power 500 gives
          // blue 0.5 and power -250 gives red 0.25.
          float k=motors[i].curpower/1000.0f;
          motpanels[j-1].color=new Color(0,0,k,0.5f);
        } else {
          float k=-motors[i].curpower/1000.0f;
          motpanels[j-1].color=new Color(k,0,0,0.5f); 
        }
      }
    }
    // Six distance panels are greyed, but only ports 1 to 4 are written below.
    for(int i=0;i<6;i++) {
      dipanels[i].color=new Color(0.5f,0.5f,0.5f,0.5f);
    }
    for(int i=0;i<dis.Length;i++) {
      int j=dis[i].port;
      if (j>0 && j<=4) {
        divals[j-1].text=dis[i].value.ToString();
        // Lower readings show brighter green; value 0 gives green 1 and 255 gives green 0.
        float vv=1-dis[i].value/255.0f;
        dipanels[j-1].color=new Color(0,vv,0,0.5f);
      }
    }
    for(int i=0;i<6;i++) {
      copanels[i].color=new Color(0.5f,0.5f,0.5f,0.5f);
    }
    for(int i=0;i<cols.Length;i++) {
      int j=cols[i].port;
      if (j>0 && j<=4) {
        // All four channel readings, including the light level, are shown as text on two lines.
        covals[j-1].text="R="+cols[i].rv.ToString()+" G="+cols[i].gv.ToString()+"\nB="+cols[i].bv.ToString()+" L="+cols[i].lv.ToString();
        // Channels are divided by 512, so a reading of 256 gives half intensity for that color.
        copanels[j-1].color=new Color(cols[i].rv/512.0f,cols[i].gv/512.0f,cols[i].bv/512.0f,0.5f);
      }
    }
  }

  // touis2, translates infos UIS string to actual properties, or create new objects if needed by a multitude object, such as signal
  private void touis2() {
  }

  // motors data
  private sublegoev4motor[] motors;

  // dis data
  private sublegoev4distancesensor[] dis;

  // cols data
  private sublegoev4colorsensor[] cols;

  // mandatory
  public msubsystem mbs;

  /// <summary>
  /// Each UI array is indexed by port minus one; touis writes motor entries up to index 5 and
  /// sensor entries up to index 3.
  /// </summary>
  public UnityEngine.UI.Text[] motvals;
  public UnityEngine.UI.Image[] motpanels;
  public UnityEngine.UI.Text[] motposvals;
  public UnityEngine.UI.Image[] motpospanels;
  public UnityEngine.UI.Text[] divals;
  public UnityEngine.UI.Image[] dipanels;
  public UnityEngine.UI.Text[] covals;
  public UnityEngine.UI.Image[] copanels;

  // get start prog
  public void getstartprog(ref string startprog,string devicename) {
    // Builds a commented template with one line per call form, each starting "# device." and then
    // the subdevice prefix if one is set; for devicename "robot" with no subdevice the first line
    // is "# robot.motor<A|B|C|D|E|F>.run_forever(speed_sp=1000)".
    startprog+="# "+devicename+".";

    // Read once and reused by every prefix block below.
    misubdevice MD=this.GetComponent<misubdevice>();
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      // The language is switched to English only while the subdevice name is converted, so the
      // Python name does not depend on the UI language, and is restored at once.
      string nl=language.newlang;
      language.newlang="en";
      startprog+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      startprog+=".";
    }

    // The port letter is left as an A to F placeholder for the user to pick.
    startprog+="motor<A|B|C|D|E|F>.run_forever(speed_sp=1000)\n";
    startprog+="# "+devicename+".";
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      startprog+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      startprog+=".";
    }
    startprog+="motor<A|B|C|D|E|F>.run_to_abs_pos(speed_sp=1000,position_sp=360,stop_action=\"brake\")\n";
    startprog+="# "+devicename+".";
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      startprog+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      startprog+=".";
    }
    startprog+="motor<A|B|C|D|E|F>.run_to_rel_pos(speed_sp=1000,position_sp=360,stop_action=\"brake\")\n";
    startprog+="# "+devicename+".";
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      startprog+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      startprog+=".";
    }
    startprog+="motor<A|B|C|D|E|F>.run_timed(speed_sp=1000,time_sp=10000,stop_action=\"brake\")\n";
    startprog+="# "+devicename+".";
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      startprog+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      startprog+=".";
    }
    startprog+="motor<A|B|C|D|E|F>.stop(stop_action=\"brake\")\n";
    startprog+="# "+devicename+".";
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      startprog+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      startprog+=".";
    }
    startprog+="motor<A|B|C|D|E|F>.position()\n";

    startprog+="# "+devicename+".";
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      startprog+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      startprog+=".";
    }
    // Sensor templates use the same prefix rule as the motor lines.
    startprog+="di<A|B|C|D|E|F>.value()\n";

    startprog+="# "+devicename+".";
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      startprog+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      startprog+=".";
    }
    startprog+="cl<A|B|C|D|E|F>.value()\n";

    startprog+="# "+devicename+".";
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      startprog+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      startprog+=".";
    }
    startprog+="show";
    // Only the placeholder of the show line is translated; the call names stay in English.
    if (language.newlang=="fr") startprog+="(<valeur>)\n";
    else startprog+="(<value>)\n";
  }


  /// <summary>
  /// Interpreter names with underscores; index blocks are 0-5 run_forever, 6-11 run_to_abs_pos,
  /// 12-17 run_to_rel_pos, 18-23 run_timed, 24-29 stop, 30-35 position, 36-41 di value, 42-47 cl
  /// value and 48 show, with index i%6 giving port letter A to F.
  /// </summary>
  private string[] fname;
  /// <summary>
  /// User-facing dotted names, index for index the same as fname, so getrkeywords can pair them.
  /// </summary>
  private string[] fname2;

  // add the corresponding functions to the python interpretor
  private void addpfunctions(ref Machine _machine,string devicename) {
    // Both tables are rebuilt on each call; only 49 of the 50 slots are filled.
    fname=new string[50];
    fname2=new string[50];

    int i;
    misubdevice MD;

    // maintenant, on met les autres fonctions
    for(i=0;i<6;i++) {
      fname[i]="";fname2[i]="";
      // The interpreter is kept in machine so the name can be registered on its environment.
      machine=_machine;
      MD=this.GetComponent<misubdevice>();
      if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
        string nl=language.newlang;
        language.newlang="en";
        fname[i]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
        language.newlang=nl;
        fname2[i]=fname[i];
        fname[i]+="_";
        fname2[i]+=".";
      }
      // Convert.ToChar(i+65) yields 'A' for i 0 up to 'F' for i 5.
      fname[i]+="motor"+Convert.ToChar(i+65).ToString()+"_run_forever";
      fname2[i]+="motor"+Convert.ToChar(i+65).ToString()+".run_forever";
      // With devicename "ev4" and a converted subdevice name X, index 0 becomes
      // "ev4_X_motorA_run_forever" and its dotted form "ev4.X.motorA.run_forever"; without a
      // subdevice the X part is absent.
      fname[i]=devicename+"_"+fname[i];
      fname2[i]=devicename+"."+fname2[i];
      // Binding the name to this object routes the call to Apply, which finds the operation by the
      // name's index in fname.
      machine.environment.SetValue(fname[i],this);
    }
    for(i=0;i<6;i++) {
      fname[i+6]="";fname2[i+6]="";
      machine=_machine;
      MD=this.GetComponent<misubdevice>();
      if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
        string nl=language.newlang;
        language.newlang="en";
        fname[i+6]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
        language.newlang=nl;
        fname2[i+6]=fname[i+6];
        fname[i+6]+="_";
        fname2[i+6]+=".";
      }
      fname[i+6]+="motor"+Convert.ToChar(i+65).ToString()+"_run_to_abs_pos";
      fname2[i+6]+="motor"+Convert.ToChar(i+65).ToString()+".run_to_abs_pos";
      fname[i+6]=devicename+"_"+fname[i+6];
      fname2[i+6]=devicename+"."+fname2[i+6];
      machine.environment.SetValue(fname[i+6],this);
    }
    for(i=0;i<6;i++) {
      fname[i+12]="";fname2[i+12]="";
      machine=_machine;
      MD=this.GetComponent<misubdevice>();
      if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
        string nl=language.newlang;
        language.newlang="en";
        fname[i+12]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
        language.newlang=nl;
        fname2[i+12]=fname[i+12];
        fname[i+12]+="_";
        fname2[i+12]+=".";
      }
      fname[i+12]+="motor"+Convert.ToChar(i+65).ToString()+"_run_to_rel_pos";
      fname2[i+12]+="motor"+Convert.ToChar(i+65).ToString()+".run_to_rel_pos";
      fname[i+12]=devicename+"_"+fname[i+12];
      fname2[i+12]=devicename+"."+fname2[i+12];
      machine.environment.SetValue(fname[i+12],this);
    }
    for(i=0;i<6;i++) {
      fname[i+18]="";fname2[i+18]="";
      machine=_machine;
      MD=this.GetComponent<misubdevice>();
      if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
        string nl=language.newlang;
        language.newlang="en";
        fname[i+18]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
        language.newlang=nl;
        fname2[i+18]=fname[i+18];
        fname[i+18]+="_";
        fname2[i+18]+=".";
      }
      fname[i+18]+="motor"+Convert.ToChar(i+65).ToString()+"_run_timed";
      fname2[i+18]+="motor"+Convert.ToChar(i+65).ToString()+".run_timed";
      fname[i+18]=devicename+"_"+fname[i+18];
      fname2[i+18]=devicename+"."+fname2[i+18];
      machine.environment.SetValue(fname[i+18],this);
    }
    for(i=0;i<6;i++) {
      fname[i+24]="";fname2[i+24]="";
      machine=_machine;
      MD=this.GetComponent<misubdevice>();
      if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
        string nl=language.newlang;
        language.newlang="en";
        fname[i+24]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
        language.newlang=nl;
        fname2[i+24]=fname[i+24];
        fname[i+24]+="_";
        fname2[i+24]+=".";
      }
      fname[i+24]+="motor"+Convert.ToChar(i+65).ToString()+"_stop";
      fname2[i+24]+="motor"+Convert.ToChar(i+65).ToString()+".stop";
      fname[i+24]=devicename+"_"+fname[i+24];
      fname2[i+24]=devicename+"."+fname2[i+24];
      machine.environment.SetValue(fname[i+24],this);
    }
    for(i=0;i<6;i++) {
      fname[i+30]="";fname2[i+30]="";
      machine=_machine;
      MD=this.GetComponent<misubdevice>();
      if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
        string nl=language.newlang;
        language.newlang="en";
        fname[i+30]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
        language.newlang=nl;
        fname2[i+30]=fname[i+30];
        fname[i+30]+="_";
        fname2[i+30]+=".";
      }
      fname[i+30]+="motor"+Convert.ToChar(i+65).ToString()+"_position";
      fname2[i+30]+="motor"+Convert.ToChar(i+65).ToString()+".position";
      fname[i+30]=devicename+"_"+fname[i+30];
      fname2[i+30]=devicename+"."+fname2[i+30];
      machine.environment.SetValue(fname[i+30],this);
    }
    for(i=0;i<6;i++) {
      fname[i+36]="";fname2[i+36]="";
      machine=_machine;
      MD=this.GetComponent<misubdevice>();
      if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
        string nl=language.newlang;
        language.newlang="en";
        fname[i+36]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
        language.newlang=nl;
        fname2[i+36]=fname[i+36];
        fname[i+36]+="_";
        fname2[i+36]+=".";
      }
      fname[i+36]+="di"+Convert.ToChar(i+65).ToString()+"_value";
      fname2[i+36]+="di"+Convert.ToChar(i+65).ToString()+".value";
      fname[i+36]=devicename+"_"+fname[i+36];
      fname2[i+36]=devicename+"."+fname2[i+36];
      machine.environment.SetValue(fname[i+36],this);
    }
    for(i=0;i<6;i++) {
      fname[i+42]="";fname2[i+42]="";
      machine=_machine;
      MD=this.GetComponent<misubdevice>();
      if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
        string nl=language.newlang;
        language.newlang="en";
        fname[i+42]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
        language.newlang=nl;
        fname2[i+42]=fname[i+42];
        fname[i+42]+="_";
        fname2[i+42]+=".";
      }
      fname[i+42]+="cl"+Convert.ToChar(i+65).ToString()+"_value";
      fname2[i+42]+="cl"+Convert.ToChar(i+65).ToString()+".value";
      fname[i+42]=devicename+"_"+fname[i+42];
      fname2[i+42]=devicename+"."+fname2[i+42];
      machine.environment.SetValue(fname[i+42],this);
    }
    // show has one entry rather than one per port, taking the last slot, 48.
    machine=_machine;
    MD=this.GetComponent<misubdevice>();
    fname[48]="";fname2[48]="";
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      fname[48]+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      fname2[48]=fname[48];
      fname[48]+="_";
      fname2[48]+=".";
    }
    fname[48]+="show";
    fname2[48]+="show";
    fname[48]=devicename+"_"+fname[48];
    fname2[48]=devicename+"."+fname2[48];
    // Registered like the port calls; Apply treats index 48 separately.
    machine.environment.SetValue(fname[48],this);
  }

  /// <summary>
  /// One slot only; importloaded marks it, and Apply refuses every call while slot 0 is still 0.
  /// </summary>
  int[] _importloaded=new int[1];
  private void importloaded(int pos) {
    _importloaded[pos]=1;
  }

  // get pwords
  private void getpwords(ref string[] pwords,string devicename) {
    // Usage strings use the dotted form devicename.[subdevice.]motorX, matching fname2.
    string fp1=devicename+".";
    misubdevice MD=this.GetComponent<misubdevice>();
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      fp1+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      fp1+=".";
    }
    fp1+="motor";
    for(int i=0;i<6;i++) {
      // The array grows by two per port: the even slot gets the call template and the next slot
      // its help text in the current language.
      Array.Resize(ref pwords,pwords.Length+2);
      pwords[pwords.Length-2]=fp1+Convert.ToChar(i+65).ToString()+".run_forever(speed_sp=1000)";
      if (language.newlang=="fr") pwords[pwords.Length-1]+="Paramètre: speed_sp=<vitesse entre -1000 et 1000>";
      else pwords[pwords.Length-1]="Argument: speed_sp=<between -1000 et 1000>";
    }
    for(int i=0;i<6;i++) {
      Array.Resize(ref pwords,pwords.Length+2);
      pwords[pwords.Length-2]=fp1+Convert.ToChar(i+65).ToString()+".run_to_abs_pos(speed_sp=1000,position_sp=360,stop_action=\"brake\")";
      if (language.newlang=="fr") pwords[pwords.Length-1]+="Paramètres: speed_sp=<vitesse entre 0 et 1000>, positon_sp=<rotation absolue>, stop_action=\"<mode d'arrêt : break|hold|coast>\"";
      else pwords[pwords.Length-1]="Arguments: speed_sp=<between -1000 et 1000>, positon_sp=<absolute rotation>, stop_action=\"<stop mode: break|hold|coast>\"";
    }
    for(int i=0;i<6;i++) {
      Array.Resize(ref pwords,pwords.Length+2);
      pwords[pwords.Length-2]=fp1+Convert.ToChar(i+65).ToString()+".run_to_rel_pos(speed_sp=1000,position_sp=360,stop_action=\"brake\")";
      if (language.newlang=="fr") pwords[pwords.Length-1]+="Paramètres: speed_sp=<vitesse entre 0 et 1000>, positon_sp=<rotation relative>, stop_action=\"<mode d'arrêt : break|hold|coast>\"";
      else pwords[pwords.Length-1]="Arguments: speed_sp=<between -1000 et 1000>, positon_sp=<relative rotation>, stop_action=\"<stop mode: break|hold|coast>\"";
    }
    for(int i=0;i<6;i++) {
      Array.Resize(ref pwords,pwords.Length+2);
      pwords[pwords.Length-2]=fp1+Convert.ToChar(i+65).ToString()+".run_timed(speed_sp=1000,time_sp=10000,stop_action=\"brake\")";
      if (language.newlang=="fr") pwords[pwords.Length-1]+="Paramètres: speed_sp=<vitesse entre 0 et 1000>, time_sp=<durée en ms>, stop_action=\"<mode d'arrêt : break|hold|coast>\"";
      else pwords[pwords.Length-1]="Arguments: speed_sp=<between -1000 et 1000>, time_sp=<duration in ms>, stop_action=\"<stop mode: break|hold|coast>\"";
    }
    for(int i=0;i<6;i++) {
      Array.Resize(ref pwords,pwords.Length+2);
      pwords[pwords.Length-2]=fp1+Convert.ToChar(i+65).ToString()+".stop(stop_action=\"brake\")";
      if (language.newlang=="fr") pwords[pwords.Length-1]+="Paramètre: stop_action=\"<mode d'arrêt : break|hold|coast>\"";
      else pwords[pwords.Length-1]="Argument: stop_action=\"<stop mode: break|hold|coast>\"";
    }
    for(int i=0;i<6;i++) {
      Array.Resize(ref pwords,pwords.Length+2);
      pwords[pwords.Length-2]=fp1+Convert.ToChar(i+65).ToString()+".position()";
      if (language.newlang=="fr") pwords[pwords.Length-1]+="Paramètre: Aucun";
      else pwords[pwords.Length-1]="Argument: None";
    }


    // The prefix is rebuilt for each sensor family since fp1 has "motor" appended.
    fp1=devicename+".";
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      fp1+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      fp1+=".";
    }
    fp1+="di";
    for(int i=0;i<6;i++) {
      Array.Resize(ref pwords,pwords.Length+2);
      pwords[pwords.Length-2]=fp1+Convert.ToChar(i+65).ToString()+".value()";
      if (language.newlang=="fr") pwords[pwords.Length-1]+="Paramètre: Aucun";
      else pwords[pwords.Length-1]="Argument: None";
    }

    fp1=devicename+".";
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      fp1+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      fp1+=".";
    }
    fp1+="cl";
    for(int i=0;i<6;i++) {
      Array.Resize(ref pwords,pwords.Length+2);
      pwords[pwords.Length-2]=fp1+Convert.ToChar(i+65).ToString()+".value()";
      // The color help lists the optional channel argument that Apply accepts: none for light, 0,
      // 1 or 2 for red, green or blue.
      if (language.newlang=="fr") pwords[pwords.Length-1]+="Paramètre: Aucun pour lumière, ou 0 pour rouge, 1 pour vert, 2 pour bleu";
      else pwords[pwords.Length-1]="Argument: None for light, 0 for red, 1 for green, 2 for blue";
    }

    fp1=devicename+".";
    MD=this.GetComponent<misubdevice>();
    if (MD!=null && MD.subdevicename!=null && MD.subdevicename.Length>0) {
      string nl=language.newlang;
      language.newlang="en";
      fp1+=substub.nametopythonclass(talsaromain.tolanguagespecific2(MD.subdevicename));
      language.newlang=nl;
      fp1+=".";
    }
    fp1+="show";
    // show adds a single pair, not six, as it is not tied to a port.
    Array.Resize(ref pwords,pwords.Length+2);
    pwords[pwords.Length-2]=fp1+"(\"Hello\")";
    if (language.newlang=="fr") pwords[pwords.Length-1]+=fp1+"(<valeur>)\nParamètre: la valeur à afficher";
    else pwords[pwords.Length-1]=fp1+"(<value)>)\nArgument: value to be displayed";
  }

  private void getrkeywords(ref ipython.keyword[] rkeywords,string devicename) {
    // Appends exactly 49 entries, one per fname slot; fname2 and fname must already be filled by
    // addpfunctions.
    Array.Resize(ref rkeywords,rkeywords.Length+49);
    int i;

    for(i=0;i<6+6+6+6+6+6+6+6+1;i++) {
        // o holds the dotted name and n the underscore name; for i 0 the entry written is the
        // first new slot, Length-49.
        rkeywords[rkeywords.Length-(49-i)].o=fname2[i];
        rkeywords[rkeywords.Length-(49-i)].n=fname[i];
    }
  }

  /// <summary>
  /// Scans the 49 names; the matching index picks the operation and the port is 1+i%6, for example
  /// i 14 falls in 12-17 (run_to_rel_pos) on port 3, letter C.
  /// </summary>
  public object Apply(string name, MonoBehaviour MB, PythonSharp.Language.IContext context, IList<object> arguments, IDictionary<string, object> namedArguments) {

    for(int i=0;i<6+6+6+6+6+6+6+6+1;i++) {
        if (name==fname[i]) {

          // No call goes through until importloaded has marked slot 0.
          if (_importloaded[0]==0) {
            throw new PythonSharp.Exceptions.TypeError("no module imported for "+fname[i]);
          }
          // show needs exactly one positional argument and no named ones; it stores the text for
          // FixedUpdate with scrolling on and returns null.
          if (i==6+6+6+6+6+6+6+6) {
            if (arguments==null || arguments.Count!=1 || (namedArguments!=null && namedArguments.Count!=0)) throw new PythonSharp.Exceptions.TypeError(""+fname[i]+" expect 1 argument");
            tobedisplayed=arguments[0].ToString();
            scroll=true;
            break;
          }

          #region match
          int j;
          // Indices 36 to 41 read a distance sensor; for i 38 the port is 1+38%6 = 3.
          if (i>=6+6+6+6+6+6 && i<=6+6+6+6+6+6+6-1) {
            int k=1+i%6;
            for(j=0;j<dis.Length;j++) {
              if (dis[j].port==k) break;
            }
            // A missing sensor on the port becomes a Python TypeError rather than a default value.
            if (j==dis.Length) throw new PythonSharp.Exceptions.TypeError("no distance sensor connected to this port for "+fname[i]);
            return dis[j].value;
          }
          #endregion

          #region match
          if (i>=6+6+6+6+6+6+6 && i<=6+6+6+6+6+6+6+6-1) {
            int k=1+i%6;
            for(j=0;j<cols.Length;j++) {
              if (cols[j].port==k) break;
            }
            if (j==cols.Length) throw new PythonSharp.Exceptions.TypeError("no color sensor connected to this port for "+fname[i]);
            // No argument gives the light level; 0, 1 or 2 give red, green or blue, and any other
            // value or text that does not parse returns 0.
            if (arguments==null || arguments.Count==0) return cols[j].lv;
            else {
              int cv=0;
              int res=0;
              if (Int32.TryParse(arguments[0].ToString(),out cv)) {
                if (cv==0) res=cols[j].rv;
                else if (cv==1) res=cols[j].gv;
                else if (cv==2) res=cols[j].bv;
              }
              return res;
            }
          }
          #endregion

          // Every remaining index is a motor call; the first motor whose port matches is used.
          int k1=1+i%6;
          for(j=0;j<motors.Length;j++) {
            if (motors[j].port==k1) break;
          }
          if (j==motors.Length) throw new PythonSharp.Exceptions.TypeError("no motor connected to this port for "+fname[i]);

          float speed_sp=0;
          float position_sp=0;
          float time_sp=0;
          object v;

          // namedArguments is read directly here. Unparsable values leave speed at 0, and the
          // speed is clamped to -1000..1000, so 1500 becomes 1000.
          if (namedArguments.TryGetValue("speed_sp", out v)) {
            float.TryParse(v.ToString(),out speed_sp);
            if (speed_sp<-1000) speed_sp=-1000;
            if (speed_sp>1000) speed_sp=1000;
          }
          if (namedArguments.TryGetValue("position_sp", out v)) {
            float.TryParse(v.ToString(),out position_sp);
          }
          if (namedArguments.TryGetValue("time_sp", out v)) {
            float.TryParse(v.ToString(),out time_sp);
          }
          // The stop mode is stored on the motor for any motor call, including run_forever and
          // position; an unknown mode throws before any motion field changes.
          if (namedArguments.TryGetValue("stop_action", out v)) {
            string sa=v.ToString();
            switch(sa) {
            case "coast":
              motors[j].stopmode=0;
            break;
            case "brake":
              motors[j].stopmode=1;
            break;
            case "hold":
              motors[j].stopmode=2;
            break;
            default:
              throw new PythonSharp.Exceptions.TypeError("invalid stop_action mode for "+fname[i]);
            }
          }

          switch(i) {
            case 0:case 1:case 2:case 3:case 4:case 5: // run_forever
              // curspeed scales maxspeed by speed_sp/1000, so maxspeed 600 with speed_sp 500 gives
              // 300, while curpower keeps the raw 500 shown by touis.
              motors[j].curspeed=motors[j].maxspeed*speed_sp/1000.0f;
              motors[j].curpower=speed_sp;
              motors[j].mode=1;
              break;
            case 6:case 7:case 8:case 9:case 10:case 11: // run_to_pos
              motors[j].curspeed=motors[j].maxspeed*speed_sp/1000.0f;
              motors[j].curpower=speed_sp;
              // The absolute form sets the goal, while the relative form below adds position_sp to
              // the current goal.
              motors[j].goalangle=position_sp;
              motors[j].mode=2;
              motors[j].lastcurspeed=0;
              break;
            case 12:case 13:case 14:case 15:case 16:case 17: // run_rel_pos
              motors[j].curspeed=motors[j].maxspeed*speed_sp/1000.0f;
              motors[j].curpower=speed_sp;
              motors[j].goalangle+=position_sp;
              motors[j].mode=2;
              motors[j].lastcurspeed=0;
              break;
            case 18:case 19:case 20:case 21:case 22:case 23: // run_timed
              motors[j].curspeed=motors[j].maxspeed*speed_sp/1000.0f;
              motors[j].curpower=speed_sp;
              motors[j].mode=3;
              motors[j].lastcurspeed=0;
              // The stop time is a TickCount deadline in milliseconds, for example 10000 stops ten
              // seconds from now.
              motors[j].stoptime=System.Environment.TickCount+(int)time_sp;
              break;
            case 24:case 25:case 26:case 27:case 28:case 29: // stop
              motors[j].mode=0;
              break;
            case 30:case 31:case 32:case 33:case 34:case 35: // position
              // The angle is truncated to an int before returning.
              return (int)motors[j].currentangle;
          }

        // Command calls return null, leaving Python with no value.
        return null;
      }
    }

    return null;
  }

  // execute function to get debug infos
  private void sdebuginfos(interpretor INTER,uint id,ref List<iscratch._iSi> piS,uint pos,ref string result) {
    // Block ids are offsets from scratchblockid: +2 motor rotation, +4 distance value, +5 color
    // value; the port is the dropdown index plus one, so A is port 1, and a missing device reports
    // "0".
    try {
      if (id==scratchblockid+2) {
        int cc=0;
        int port=(int)piS[(int)pos].pccvalues[1]+1;
        int i;
        for(i=0;i<motors.Length;i++) {
          if (motors[i].port==port) break;
        }
        if (i<motors.Length) cc=(int)motors[i].currentangle;
        result=cc.ToString();
      }
      if (id==scratchblockid+4) {
        int cc=0;
        int port=(int)piS[(int)pos].pccvalues[1]+1;
        int i;
        for(i=0;i<dis.Length;i++) {
          if (dis[i].port==port) break;
        }
        if (i<dis.Length) cc=(int)dis[i].value;
        result=cc.ToString();
      }
      if (id==scratchblockid+5) {
        int cc=0;
        // The color block's port sits in value slot 3 and its channel choice in slot 1, matching
        // the order of its label.
        int port=(int)piS[(int)pos].pccvalues[3]+1;
        int i;
        for(i=0;i<cols.Length;i++) {
          if (cols[i].port==port) break;
        }
        // Channel 0 to 3 follow the dropdown order Light, Red, Green, Blue.
        if (i<cols.Length) switch(piS[(int)pos].pccvalues[1]) {
          case 0: cc=cols[i].lv;break;
          case 1: cc=cols[i].rv;break;
          case 2: cc=cols[i].gv;break;
          case 3: cc=cols[i].bv;break;
        }
        result=cc.ToString();
      }
    } catch (Exception e) {
      // Any failure while reading the block leaves an empty result instead of an error.
      result="";
    }
  }

  // entry point for non linked scratchblocks, first execution, can be value (executed last if no 'control block)
  private void svalue(interpretor INTER,uint id,ref iscratch._iS piS,ref double v,uint pos,uint valuepos) {
    // Same lookups as sdebuginfos but writing the number into v; ids other than +2, +4 and +5
    // leave v as it was.
    if (id==scratchblockid+2) {
      v=0;
      int port=(int)piS._iSis[(int)pos].pccvalues[1]+1;
      int i;
      for(i=0;i<motors.Length;i++) {
        if (motors[i].port==port) break;
      }
      if (i<motors.Length) v=(int)motors[i].currentangle;
    }
    if (id==scratchblockid+4) {
      v=0;
      int port=(int)piS._iSis[(int)pos].pccvalues[1]+1;
      int i;
      for(i=0;i<dis.Length;i++) {
        if (dis[i].port==port) break;
      }
      if (i<dis.Length) v=(int)dis[i].value;
    }
    if (id==scratchblockid+5) {
      v=0;
      int port=(int)piS._iSis[(int)pos].pccvalues[3]+1;
      int i;
      for(i=0;i<cols.Length;i++) {
        if (cols[i].port==port) break;
      }
      if (i<cols.Length) switch(piS._iSis[(int)pos].pccvalues[1]) {
        case 0: v=cols[i].lv;break;
        case 1: v=cols[i].rv;break;
        case 2: v=cols[i].gv;break;
        case 3: v=cols[i].bv;break;
      }
    }
  }
  // extern cycle, execution cycle for any scratchblocks
  private void externcycle(interpretor INTER,uint id,ref iscratch._iS piS,ref int tobeactivated,int next,int count) {
    // Block +0 runs a motor forever; each handler first sets the next block to activate, then
    // resets this block's stat to 0.
    if (id==scratchblockid) {
      if (next!=-1) tobeactivated=next;
      // The entry is copied to a local, updated by setstat, and written back so the change is kept
      // in the list.
      iscratch._iSi _piSis=piS._iSis[count];INTER.setstat(ref _piSis.stat,0);piS._iSis[count]=_piSis;
      int port=(int)piS._iSis[count].pccvalues[1]+1;
      int i;
      for(i=0;i<motors.Length;i++) {
        if (motors[i].port==port) break;
      }
      if (i<motors.Length) {
        // Speed comes from value slot 3 and is scaled like run_forever in Apply, without the
        // clamp.
        float speed_sp=(float)INTER.computevalue(ref piS,(uint)count,3);
        motors[i].curspeed=motors[i].maxspeed*speed_sp/1000.0f;
        motors[i].curpower=speed_sp;
        motors[i].mode=1;
      }
    }
    if (id==scratchblockid+1) {
      if (next!=-1) tobeactivated=next;
      iscratch._iSi _piSis=piS._iSis[count];INTER.setstat(ref _piSis.stat,0);piS._iSis[count]=_piSis;
      int port=(int)piS._iSis[count].pccvalues[1]+1;
      int i;
      for(i=0;i<motors.Length;i++) {
        if (motors[i].port==port) break;
      }
      if (i<motors.Length) {
        float speed_sp=(float)INTER.computevalue(ref piS,(uint)count,3);
        float position_sp=(float)INTER.computevalue(ref piS,(uint)count,5);
        motors[i].curspeed=motors[i].maxspeed*speed_sp/1000.0f;
        motors[i].curpower=speed_sp;
        // Block +1 turns by the given degrees, adding to the existing goal like run_to_rel_pos.
        motors[i].goalangle+=position_sp;
        motors[i].mode=2;
      }
    }
    if (id==scratchblockid+3) {
      if (next!=-1) tobeactivated=next;
      iscratch._iSi _piSis=piS._iSis[count];INTER.setstat(ref _piSis.stat,0);piS._iSis[count]=_piSis;
      int port=(int)piS._iSis[count].pccvalues[1]+1;
      // The LED choice index follows the dropdown order TOUT, DROITE, GAUCHE, BAS DROITE, BAS
      // GAUCHE, HAUT DROITE, HAUT GAUCHE, and val 1 (ALLUME) turns the lights on.
      int mode=(int)piS._iSis[count].pccvalues[3];
      int val=(int)piS._iSis[count].pccvalues[5];
      int i;
      for(i=0;i<dis.Length;i++) {
        if (dis[i].port==port) break;
      }
      if (i<dis.Length) switch(mode) {
        // Choice 0 sets all four lights, 1 lights 0 and 1, 2 lights 2 and 3, and 3 to 6 one light
        // each.
        case 0:dis[i].lights[0].SetActive(val==1);dis[i].lights[1].SetActive(val==1);dis[i].lights[2].SetActive(val==1);
            dis[i].lights[3].SetActive(val==1);break;
        case 1:dis[i].lights[0].SetActive(val==1);dis[i].lights[1].SetActive(val==1);break;
        case 2:dis[i].lights[2].SetActive(val==1);dis[i].lights[3].SetActive(val==1);break;
        case 3:dis[i].lights[0].SetActive(val==1);break;
        case 4:dis[i].lights[2].SetActive(val==1);break;
        case 5:dis[i].lights[1].SetActive(val==1);break;
        case 6:dis[i].lights[3].SetActive(val==1);break;
      }
    }
    if (id==scratchblockid+6) {
      if (next!=-1) tobeactivated=next;
      iscratch._iSi _piSis=piS._iSis[count];INTER.setstat(ref _piSis.stat,0);piS._iSis[count]=_piSis;
      INTER.computevalue(ref piS,(uint)count,1);
      // When valuesblock[1] is -1 the string form of slot 1 is shown, otherwise its numeric result
      // is converted to text.
      if (piS._iSis[count].valuesblock[1]==-1) {
        tobedisplayed=INTER.computestrvalue(ref piS,(uint)count,1);
      } else {
        tobedisplayed=INTER.computevalue(ref piS,(uint)count,1).ToString();
      }
      // Display from a block always scrolls, like show from Python.
      scroll=true;
    }
  }

  // Scratchblocks, get the scratchblocks definition and corresponding categories
  private int scratchblockid;
  /// <summary>
  /// Each line is kind#2#hex id#label#two colors, separated from earlier lines by CRLF; blkids ends
  /// one past the last id, so blkids 10 yields ids "a" to "10" and returns 17.
  /// </summary>
  private void getscratchblockandcats(ref int blkids,ref string cats,ref string blks) {
    this.GetComponent<misubdevice>();

    if (blks.Length>0) blks+="\r\n";
    // The id is written in hexadecimal.
    blks+="regular#2#"+blkids.ToString("x")+"#";
    blks+=language.gettranslation("Activer moteur")+" {V[A;B;C;D;E;F]:A} "+language.gettranslation("à la vitesse")+" {V:1000}";
    blks+="#706025#e6bf4c";
    // Must be captured before the first increment, since every handler compares against this base.
    scratchblockid=blkids;
    blkids++;

    if (blks.Length>0) blks+="\r\n";
    blks+="regular#2#"+blkids.ToString("x")+"#";
    blks+=language.gettranslation("Activer moteur")+" {V[A;B;C;D;E;F]:A} "+language.gettranslation("à la vitesse")+" {V:1000} "+language.gettranslation("faire tourner de")+" {V:360} "
      +language.gettranslation("degrés");
    blks+="#706025#e6bf4c";
    blkids++;

    if (blks.Length>0) blks+="\r\n";
    blks+="value#2#"+blkids.ToString("x")+"#";
    blks+=language.gettranslation("Rotation moteur")+" {V[A;B;C;D;E;F]:A}";
    blks+="#706025#e6bf4c";
    blkids++;

    if (blks.Length>0) blks+="\r\n";
    blks+="regular#2#"+blkids.ToString("x")+"#";
    blks+=language.gettranslation("Définir led capteur de distance")+" {V[A;B;C;D;E;F]:A} "
      +language.gettranslation("{V[TOUT;DROITE;GAUCHE;BAS DROITE;BAS GAUCHE;HAUT DROITE;HAUT GAUCHE]:TOUT} à {V[ETEINT;ALLUME]:ALLUME}");
    blks+="#706025#e6bf4c";
    blkids++;

    if (blks.Length>0) blks+="\r\n";
    blks+="value#2#"+blkids.ToString("x")+"#";
    blks+=language.gettranslation("Valeur capteur de distance")+" {V[A;B;C;D;E;F]:A}";
    blks+="#706025#e6bf4c";
    blkids++;

    if (blks.Length>0) blks+="\r\n";
    blks+="value#2#"+blkids.ToString("x")+"#";
    blks+=language.gettranslation("Valeur {V[Lumière;Rouge;Vert;Bleu]:Lumière} capteur de couleur")+" {V[A;B;C;D;E;F]:A}";
    blks+="#706025#e6bf4c";
    blkids++;

    if (blks.Length>0) blks+="\r\n";
    blks+="regular#2#"+blkids.ToString("x")+"#";
    blks+=language.gettranslation("Affiche")+" {V:Abcd}";
    blks+="#706025#e6bf4c";
    blkids++;

  }



  // called by button, load the vignette (in png)
  public static void loadvignette() {
    // Opens a file browser limited to .png files, whose result goes to doloadvignette.
    string[] _ext=new string[1];
    _ext[0]=".png";
    SimpleFileBrowser.FileBrowser.reset();
    SimpleFileBrowser.FileBrowserHelpers.Mode=SimpleFileBrowser.FileBrowser.PickMode.Files;
    SimpleFileBrowser.FileBrowser.Mode=SimpleFileBrowser.FileBrowser.PickMode.Files;
    SimpleFileBrowser.FileBrowser.SetFilters(false,_ext);
    SimpleFileBrowser.FileBrowser.lang=language.newlang;
    SimpleFileBrowser.FileBrowser.ShowLoadDialog(doloadvignette,null,false,null,language.gettranslation("Chargement d'une vignette (png 100x100)"),
      language.gettranslation("Sélectionner"),language.gettranslation("Annuler"));
  }

  public static void doloadvignette(string path,bool exist,bool delete,bool ro,int id) {
    try {

      // The file is read whole; a missing or unreadable path is caught below.
      byte[] b=File.ReadAllBytes(path);

      // This causes the texture to swap to a real image
      vignette=new Texture2D(100,100);
      // LoadImage resizes the texture to the image's own size, so the 100x100 size is only the
      // initial one.
      ImageConversion.LoadImage(vignette,b);

      // The image is also loaded into the RawImage under the parent of uiprop.activeo, so the open
      // property panel shows it.
      if (uiprop.activeo && uiprop.activeo.transform.parent) {
        GameObject vignobject=uiprop.activeo.transform.parent.gameObject;
        if (vignobject) {
          RawImage RI=vignobject.GetComponentInChildren<RawImage>();
          if (RI) {
            RI.texture=new Texture2D(100,100);;
            ImageConversion.LoadImage((Texture2D)RI.texture,b);
            if (((Texture2D)RI.texture).height!=100 || ((Texture2D)RI.texture).width!=100) {
              language.gettranslation("Impossible de charger la vignette");
            }
          }
        }
      }

    } catch (Exception e) {
      // Any failure is only logged with the translated message and the exception.
      Debug.LogError(language.gettranslation("Impossible de charger la vignette")+" : "+e.ToString());
    }
  }

  /// <summary>
  /// 25 LED objects in row-major order, row*5+column, with white as the off state.
  /// </summary>
  public GameObject[] leds;
  /// <summary>
  /// Lit color; rp forces its alpha to 255.
  /// </summary>
  public Color32 ledcolor;

  /// <summary>
  /// Text pending on the LED matrix, read by FixedUpdate and reset to null once fully shown.
  /// </summary>
  string tobedisplayed;
  /// <summary>
  /// true slides the text a column at a time; false shows one whole character per step.
  /// </summary>
  bool scroll=false;


  /// <summary>
  /// Makes the LED color opaque before clearing the matrix.
  /// </summary>
  void rp() {
    if (ledcolor.a!=255) ledcolor.a=255;
    clear();
  }

  // private functions starts here
  void clear() {
    // All 25 LEDs get white emission and color, which is the blank matrix.
    for(int i=0;i<5*5;i++) {
      leds[i].GetComponent<Renderer>().material.SetColor("_EmissionColor",Color.white);
      leds[i].GetComponent<Renderer>().material.SetColor("_Color",Color.white);
    }
  }

  /// <summary>
  /// Codes outside 32..127 become '?'; each glyph has 5 row bytes starting at code 32, so 'A' (65)
  /// starts at (65-32)*5 = 165.
  /// </summary>
  void showchar(char c,int offset=0) {
    if (c<32 || c>127) c='?';
    int i=0;
    int l=c-32;
    l*=5;
    for(i=0;i<5;i++) {
      byte bi=1;
      for(int j=0;j<5;j++) {
        // Offset moves the glyph right; columns falling outside 0..4 are dropped so a glyph can be
        // partly shown.
        if ((j+offset)>=0 && (j+offset)<5) {
          // Bit j of a row byte, lowest bit first, lights column j; a clear bit paints the LED
          // white.
          if ((sub5x5matrix.f5x5[l]&bi)==0) {
            leds[i*5+j+offset].GetComponent<Renderer>().material.SetColor("_EmissionColor",Color.white);
            leds[i*5+j+offset].GetComponent<Renderer>().material.SetColor("_Color",Color.white);
          } else {
            leds[i*5+j+offset].GetComponent<Renderer>().material.SetColor("_EmissionColor",ledcolor);
            leds[i*5+j+offset].GetComponent<Renderer>().material.SetColor("_Color",ledcolor);
            // Emission is turned on for lit pixels so the material shows the color.
            leds[i*5+j+offset].GetComponent<Renderer>().material.EnableKeyword("_EMISSION");
          }
        }
        bi<<=1;
      }
      // Moves to the next row byte of the same glyph.
      l++;
    }
  }


  /// <summary>
  /// TickCount deadline for the next display step.
  /// </summary>
  int lasttimedisplay=0;
  /// <summary>
  /// With scroll each character takes 6 steps, about 1.2 s.
  /// </summary>
  int displaytime=200; // 5 characters per sec
  /// <summary>
  /// Index of the character being drawn.
  /// </summary>
  int lastposdisplay=0;
  /// <summary>
  /// Scroll offset, 0 to 5, of that character.
  /// </summary>
  int lastpixelposdisplay=0;
  /// <summary>
  /// Advances the display at most once per displaytime while text is pending.
  /// </summary>
  void FixedUpdate() {
    if (tobedisplayed!=null && tobedisplayed.Length>0) {
      // Past the last character the text and both counters are reset, which ends the display.
      if (lastposdisplay>=tobedisplayed.Length) {
        tobedisplayed=null;lastposdisplay=0;lastpixelposdisplay=0;return;
      }
      // The first step draws the first character at once without waiting or clearing.
      if (lastposdisplay==0 && lastpixelposdisplay==0) {
        lasttimedisplay=System.Environment.TickCount+displaytime;
        showchar(tobedisplayed[0]);
        if (scroll) lastpixelposdisplay++;
        else lastposdisplay++;
      } else {
        if (System.Environment.TickCount>=lasttimedisplay) {
          if (scroll) {
            clear();
            // The current character is drawn at offset p and the next at p-6, giving a 6-column
            // pitch; at p 2 the current glyph fills columns 2-4 and the next glyph's column 4
            // appears at column 0.
            showchar(tobedisplayed[lastposdisplay],lastpixelposdisplay);
            if (lastpixelposdisplay>0) {
              // The last character is followed by a space so it slides out.
              if (lastposdisplay<tobedisplayed.Length-1) showchar(tobedisplayed[lastposdisplay+1],-6+lastpixelposdisplay);
              else showchar(' ',-6+lastpixelposdisplay);
            }
            lastpixelposdisplay++;
            // After six offsets the next character becomes current.
            if (lastpixelposdisplay==6) {lastpixelposdisplay=0;lastposdisplay++;}
            lasttimedisplay=System.Environment.TickCount+displaytime;
          } else {
            // Without scroll each character replaces the previous one; showchar paints all 25
            // LEDs, so no clear is needed.
            showchar(tobedisplayed[lastposdisplay]);
            lasttimedisplay=System.Environment.TickCount+displaytime;
            lastposdisplay++;
          }
        }
      }
    }
  }
}
