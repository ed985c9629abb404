/*
 * Drives a hinge-jointed body as a wheel, taking its motor power from a Scratch block, a Python
 * call or a UI scrollbar. Start hooks the lifecycle handlers (spawn, play, stop, refresh) into the
 * msubsystem delegates and raises a flag. Update then looks for the root's substub and, once it is
 * found, hooks the program, UI and network handlers. Commands store a power percentage from -100
 * to 100 in gm. sim turns gm into a hinge target velocity, and applyspeed holds the wheel with an
 * extra FixedJoint whenever that velocity is zero. Network packets carry the local position and
 * rotation.
 */
using System;
using System.Collections.Generic;
using Unity.Burst.Intrinsics;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;
using PythonSharp;
using PythonSharp.Language;
using PythonSharp.Exceptions;
using UnityEngine.EventSystems;

/// <summary>
/// Implements IFunction so the Python machine can call Apply under the name that addpfunctions
/// registers.
/// </summary>
public class subbasicwheel: MonoBehaviour, IFunction
{
    /// <summary>
    /// When false, nearly every handler returns early: no Scratch block, Python name, keyword or
    /// start-program line is produced, and applyspeed leaves the motor alone.
    /// </summary>
    public bool usemotor = false;
    public msubsystem mbs;
    public GameObject root;
    public msystem M;

    public Color32 shapecolor = new Color32(200,200,200,100);

    /// <summary>
    /// Exists only while the commanded speed is zero. applyspeed creates it, and a nonzero speed or
    /// reset destroys it.
    /// </summary>
    private FixedJoint FX;

    /// <summary>
    /// Written to the motor's target velocity as the 100% value; initialize reads it back from the
    /// joint.
    /// </summary>
    public float maxspeed = 360.0f;
    /// <summary>
    /// Copied into the motor's force by refresh and sim.
    /// </summary>
    public float maxtorque = 1.0f;

    /// <summary>
    /// Handed to the landsdef component in Start.
    /// </summary>
    static System.Type[] componentstobesaved =
    {
        typeof(midevice),
        typeof(misubdevice),
        typeof(msubsystem),
        typeof(Transform),
        typeof(Rigidbody),
        typeof(HingeJoint),
        typeof(MeshFilter),
        typeof(MeshCollider),
        typeof(subbasicwheel),
    };

    /// <summary>
    /// Assigned when the Scratch block is built, and matched against the block id in externcycle.
    /// </summary>
    private int scratchblockid = 0;
    /// <summary>
    /// Power percentage clamped to -100..100, set by externcycle and Apply and read by sim. play,
    /// stop, coldstart and spawned set it to 0, and so does simnoprog unless externaldriving is
    /// set.
    /// </summary>
    public int gm = 0;
    private PythonSharp.Machine machine;
    /// <summary>
    /// Underscore-joined name registered in the Python environment and matched in Apply; fname2
    /// holds the dotted form.
    /// </summary>
    private string fname = "";
    private string fname2 = "";
    public Color32 initialcolor;
    /// <summary>
    /// importloaded sets a slot to 1; Apply throws until slot 0 has been set.
    /// </summary>
    private int[] _importloaded = new int[1];

    /// <summary>
    /// Set to 1 in Start. Update decrements it once the root substub exists, so the substub
    /// handlers are added only once.
    /// </summary>
    private int pleaselinktostub = 0;
    public bool externaldriving = false;
    private substub sbs;

    public Scrollbar scm;
    public Text tm;

    private float _localX;
    private float _localY;
    private float _localZ;

    /// <summary>
    /// Each entry ties a component property to an editor field with French and English labels.
    /// localScale appears twice, once as scale and once as size. Start fills in each entry's game
    /// object.
    /// </summary>
    private props.prop[] props =
    {
            new props.prop() { type=typeof(misubdevice), propertyname="subdevicename"
              , name_fr="Nom", name_en="Name"
              , prefabindex=3, linkedpropindex=-1 },
        
            new props.prop() { type=typeof(msubsystem), propertyname="visibility"
              , name_fr="Visible", name_en="Visible"
              , prefabindex=2, special=0, linkedpropindex=0 },
        
        new props.prop() { type=typeof(Transform), propertyname="localPosition"
              , name_fr="Position (m)", name_en="Position (m)"
              , prefabindex=0, linkedpropindex=-1 },
        
            new props.prop() { type=typeof(Transform), propertyname="localRotation"
              , name_fr="Rotation (degrés)", name_en="Rotation (degrees)"
              , prefabindex=0, linkedpropindex=-1 },
        
            new props.prop() { type=typeof(Transform), propertyname="localScale"
              , name_fr="Echelle", name_en="Scale"
              , prefabindex=0, special=1, linkedpropindex=3 },

            new props.prop() { type=typeof(Transform), propertyname="localScale"
              , name_fr="Dimension (m)", name_en="Size (m)"
              , prefabindex=0, special=3, linkedpropindex=2 },
        
            new props.prop() { type=typeof(Rigidbody), propertyname="mass"
              , name_fr="Masse (kg)", name_en="Mass (kg)"
              , prefabindex=1, special=0, linkedpropindex=-1 },
                    
            new props.prop() { type=typeof(subbasicwheel), propertyname="usemotor"
              , name_fr="Motorisé", name_en="Use motor"
              , prefabindex=2, linkedpropindex=-1 },

            new props.prop() { type=typeof(subbasicwheel), propertyname="maxspeed"
              , name_fr="Vitesse maximale (degrés/s)", name_en="Maximum speed (degrees/s)"
              , prefabindex=1, linkedpropindex=-1 },

            new props.prop() { type=typeof(subbasicwheel), propertyname="maxtorque"
              , name_fr="Couple net global (N)", name_en="Torque (N)"
              , prefabindex=1, linkedpropindex=-1 },

            new props.prop() { type=typeof(subbasicwheel), propertyname="shapecolor"
              , name_fr="Couleur", name_en="Color"
              , prefabindex=6, special=0, linkedpropindex=0 },
    } ;

    private props.prop[] getprops()
    {
        return(props) ;
    }

    /// <summary>
    /// The reverse of refresh: it copies the joint's current motor settings back into usemotor,
    /// maxtorque and maxspeed.
    /// </summary>
    private void initialize()
    {
        setbodycolor(shapecolor) ;

        HingeJoint joint = GetComponent<HingeJoint>();
        if (joint)
        {
            usemotor = joint.useMotor ;
            JointMotor motorv = joint.motor;
            maxtorque = motorv.force ;
            maxspeed = motorv.targetVelocity ;
        }
        
    }

    /// <summary>
    /// Sets the motor's target velocity and keeps the holding FixedJoint in step with it. The
    /// caller must assign the motor back to the joint, because JointMotor is a struct.
    /// </summary>
    private void applyspeed(ref JointMotor motor, float speed)
    {
        if (!usemotor) return ;
            
        // At zero speed, a FixedJoint is created once and tied to the hinge's connected body, so
        // the wheel is held rather than left free to spin.
        if (speed == 0)
        {
            if (FX == null)
            {
                HingeJoint joint = GetComponent<HingeJoint>();
                if (joint)
                {
                    FX = gameObject.AddComponent<FixedJoint>();
                    if (FX)
                    {
                        FX.connectedBody = joint.connectedBody ;
                    }
                }
            }
        }
        else
        {
            // Any nonzero speed releases the hold so the hinge motor can turn the wheel.
            if (FX != null) {
                Destroy(FX) ;
                FX = null ;
            }
        }
        motor.targetVelocity = speed;
    }

    /// <summary>
    /// Pushes the editor fields into the joint. The target velocity becomes maxspeed, so a nonzero
    /// maxspeed also removes any hold.
    /// </summary>
    private void refresh()
    {
        setbodycolor(shapecolor) ;

        HingeJoint joint = GetComponent<HingeJoint>();
        if (joint)
        {
            joint.useMotor = usemotor ;
            JointMotor motorv = joint.motor;
            motorv.force = maxtorque ;
            
            applyspeed(ref motorv, maxspeed) ;
            joint.motor = motorv;
        }
    }

    /// <summary>
    /// Only drops the holding joint; the motor settings are left as they are.
    /// </summary>
    private void reset()
    {
        if (FX != null) {
            Destroy(FX) ;
            FX = null ;
        }
    }

    /// <summary>
    /// Without a motor, it clears the subsystem's ios. With one, it zeroes power, holds the wheel,
    /// clears the body's velocities and then calls refresh.
    /// </summary>
    private void play()
    {
        if (!usemotor)
        {
            msubsystem m_s = GetComponent<msubsystem>();
            if (m_s) m_s.ios = null ;
        }
        else
        {
            gm = 0 ;
            HingeJoint joint = GetComponent<HingeJoint>();
            if (joint)
            {
                Vector3 anchor = new Vector3(joint.anchor.x,joint.anchor.y,joint.anchor.z) ;
                // The anchor is written shifted by 10 on y and then written back, so its final
                // value is unchanged.
                joint.anchor = new Vector3(joint.anchor.x,joint.anchor.y+10,joint.anchor.z) ;
                joint.anchor = anchor ;
                JointMotor motorv = joint.motor;
                applyspeed(ref motorv, 0) ;
                joint.motor = motorv;

                Rigidbody rb = GetComponent<Rigidbody>();
                if (rb)
                {
                    Debug.LogWarning("reset velocity for wheel") ;

                    rb.velocity = new Vector3(0.0f,0.0f,0.0f) ;
                    rb.angularVelocity = new Vector3(0.0f,0.0f,0.0f) ;
                }
            }
            // refresh runs after the zero-speed hold, so the motor ends at maxspeed, and the hold
            // is released again when maxspeed is nonzero.
            refresh() ;
        }
    }

    /// <summary>
    /// Restores the target velocity to maxspeed and resets power. The first motor assignment writes
    /// the motor back unchanged.
    /// </summary>
    private void stop()
    {
        HingeJoint joint = GetComponent<HingeJoint>();
        if (joint)
        {
            JointMotor motorv = joint.motor;
            joint.motor = motorv;
            applyspeed(ref motorv, maxspeed) ;
            joint.motor = motorv;
        }
        gm = 0 ;
    }

    /// <summary>
    /// Gives the collider the filter's mesh and connects the hinge to the parent's Rigidbody when
    /// there is a parent.
    /// </summary>
    private void coldstart()
    {
        gm = 0 ;
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        MeshCollider col = GetComponent<MeshCollider>();
        if (meshFilter && col)
        {
            col.sharedMesh = meshFilter.mesh;
        }
        
        HingeJoint joint = GetComponent<HingeJoint>();
        if (joint)
        {
            if (transform.parent) {
                joint.connectedBody = transform.parent.gameObject.GetComponent<Rigidbody>() ;
            }
        }
    }

    /// <summary>
    /// Returns -1 with a translated message when there is no parent or the parent has no Rigidbody;
    /// otherwise it runs coldstart and returns 0.
    /// </summary>
    private int spawned(out string error)
    {
        gm = 0 ;
        if (transform.parent == null || transform.parent.gameObject.GetComponent<Rigidbody>() == null)
        {
            error = language.gettranslation("Une roue doit avoir un objet parent") ;

            return(-1) ;
        }

        coldstart() ;
        error = "" ;
        return(0) ;
    }

    /// <summary>
    /// Handles only this wheel's block. It queues the next block, evaluates the argument, truncates
    /// it to int and clamps it (150 gives 100), then marks the block to start.
    /// </summary>
    private void externcycle(interpretor INTER, uint id, ref iscratch._iS piS, ref int tobeactivated, int next, int count)
    {
        if (!usemotor) return ;

        if((long)id == scratchblockid)
        {
            if(next != -1) tobeactivated = next;
            int speed = (int)INTER.computevalue(ref piS, (uint)count, 1);
            if (speed > 100) speed = 100 ;
            if (speed < -100) speed = -100 ;
            gm = speed ;
            iscratch._iSi iS = piS._iSis[count];
            INTER.setstat(ref iS.stat, interpretor.def.tostart);
            piS._iSis[count] = iS;
        }

    }

    /// <summary>
    /// Appends a block definition of the form "regular#2#&lt;hex
    /// id&gt;#&lt;text&gt;#&lt;colors&gt;", preceded by CRLF when blks is not empty. An id of 26 is
    /// written as "1a". It records the id and then advances the shared counter.
    /// </summary>
    private void getscratchblockandcats(ref int blkids, ref string cats, ref string blks)
    {
        misubdevice misubdev = GetComponent<misubdevice>();
        if (!usemotor) {
            msubsystem m_s = GetComponent<msubsystem>();
            if (m_s) m_s.ios = null ;

            return ;
        }

        if (blks.Length>0) blks = blks+"\r\n" ;
        blks = blks + "regular#2#" + blkids.ToString("x")+"#" ;
        blks = blks + language.gettranslation("Défini la puissance du moteur") ;

        if (misubdev != null && misubdev.subdevicename != null && misubdev.subdevicename.Length>0 && misubdev.subdevicename != "")
        {
            blks = blks + " " + language.gettranslation("pour") + " " ;
            blks = blks + talsaromain.tolanguagespecific2(misubdev.subdevicename) ;
        }

        blks = blks + " " + language.gettranslation("à") + " {V:100}%"  ;

        blks = blks+"#f06080#f0bfff" ;

        scratchblockid = blkids ;
        blkids++ ;
    }



    /// <summary>
    /// Appends a help line such as "# robot.setpower(&lt;power (from -100 to 100)&gt;)", with the
    /// subdevice's class name inserted when there is one.
    /// </summary>
    public void getstartprog(ref string startprog, string devicename)
    {
        if (!usemotor) {
            return ;
        }

        startprog = startprog + "# " + devicename + "." ;

        misubdevice misubdev = GetComponent<misubdevice>();
        if (misubdev != null && misubdev.subdevicename != null && misubdev.subdevicename.Length>0)
        {
            // The name is converted with the language forced to "en", then the previous language
            // is restored.
            string oldlanguage = language.newlang ;
            language.newlang = "en" ;
            startprog = startprog + substub.nametopythonclass(talsaromain.tolanguagespecific2(misubdev.subdevicename)) ;
            language.newlang = oldlanguage ;
            startprog = startprog + "." ;
        }
            
        startprog = startprog + "setpower" ;
        if (language.newlang == "fr") startprog = startprog + "(<puissance (de -100 à 100)>)\n" ;
        else startprog = startprog + "(<power (from -100 to 100)>)\n" ;
    }

    /// <summary>
    /// For device "car" with no subdevice name, this builds fname "car_setpower" and fname2
    /// "car.setpower". With a name, the converted subdevice name sits between them as
    /// "car_&lt;name&gt;_setpower" and "car.&lt;name&gt;.setpower".
    /// </summary>
    private void addpfunctions(ref Machine _machine, string devicename)
    {
        if (!usemotor) return ;

        fname="" ;
        fname2="" ;
        
        machine = _machine ;
        misubdevice misubdev = GetComponent<misubdevice>();
        if (misubdev != null && misubdev.subdevicename != null && misubdev.subdevicename.Length>0)
        {
            string oldlanguage = language.newlang ;
            language.newlang = "en" ;
            fname += substub.nametopythonclass(talsaromain.tolanguagespecific2(misubdev.subdevicename)) ;
            language.newlang = oldlanguage ;
            fname2 = fname ;
            fname = fname+"_" ;
            fname2 = fname2+"." ;
        }
        fname = fname+"setpower" ;
        fname2 = fname2+"setpower" ;

        fname = devicename + "_" + fname ;
        fname2 = devicename + "." + fname2 ;

        // Registers this object under the underscore name; Python calls on it arrive in Apply.
        machine.environment.SetValue(fname, this);
    }

    private void importloaded(int pos)
    {
        _importloaded[pos] = 1 ;
    }

    /// <summary>
    /// Grows the array by two: a sample call with 100, then a usage text in the current language.
    /// </summary>
    private void getpwords(ref string[] pwords, string devicename)
    {
        if (!usemotor) return ;

        string tfname = devicename + "." ;
        misubdevice misubdev = GetComponent<misubdevice>();
        if (misubdev != null && misubdev.subdevicename != null && misubdev.subdevicename.Length>0)
        {
            string oldlanguage = language.newlang ;
            language.newlang = "en" ;
            tfname = tfname + substub.nametopythonclass(talsaromain.tolanguagespecific2(misubdev.subdevicename)) ;
            language.newlang = oldlanguage ;
            tfname = tfname+"." ;
        }
        tfname = tfname+"setpower" ;

        Array.Resize(ref pwords, pwords.Length + 2);

        pwords[pwords.Length - 2] = tfname + "(100)";

        if (language.newlang == "fr") pwords[pwords.Length - 1] = tfname + "(<puissance (de -100 à 100)>)\nParamètre: défini la puissance du moteur entre -100 et 100" ;
        else pwords[pwords.Length - 1] =  tfname + "(<power (from -100 to 100)>)\nArgument: set the motor power from -100 to 100" ;
    }

    /// <summary>
    /// Depends on fname and fname2 having been built by addpfunctions. It sets o to the dotted name
    /// and n to the underscore name.
    /// </summary>
    private void getrkeywords(ref ipython.keyword[] rkeywords, string devicename)
    {
        if (!usemotor) return ;

        Array.Resize(ref rkeywords, rkeywords.Length + 1);
        rkeywords[rkeywords.Length - 1].o = fname2;
        rkeywords[rkeywords.Length - 1].n = fname;
    }
    
    /// <summary>
    /// Only calls named fname change power, and they take exactly one positional argument. The
    /// argument goes through ToString and Single.TryParse, so a parse failure gives 0. For example,
    /// "-250.7" becomes -250 and is then clamped to -100.
    /// </summary>
    public object Apply(string name, MonoBehaviour MB, PythonSharp.Language.IContext context, IList<object> arguments, IDictionary<string, object> namedArguments)
    {
        if (!usemotor) return(null) ;

        if (_importloaded[0] == 0) throw new TypeError("no module imported for " + fname);

        if (name == fname) {
            if (arguments == null || arguments.Count != 1 || (namedArguments !=null && namedArguments.Count != 0)) throw new TypeError(fname + " expect 1 argument");

            float speed = 0 ;
            Single.TryParse(arguments[0].ToString(), out speed);
            int nspeed = (int)speed;
            if (nspeed > 100) nspeed = 100;
            if (nspeed < -100) nspeed = -100;

            gm = nspeed ;
        }
        
        return(null) ;
    }

    private void Start()
    {
        // A color left all zero falls back to initialcolor.
        if (shapecolor.r == 0 & shapecolor.g == 0 && shapecolor.b == 0 && shapecolor.a == 0) shapecolor = new Color32(initialcolor.r, initialcolor.g, initialcolor.b, initialcolor.a) ;

        setbodycolor(shapecolor) ;
        landsdef ls = GetComponent<landsdef>();
        if (ls) ls.componentstobesaved = componentstobesaved ;

        root = gameObject;
        while (root.transform.parent != null)
        {
            root = root.transform.parent.gameObject;
        }
        for (int i = 0; i < props.Length; i++)
        {
            props[i].go = this.gameObject;
        }

        // These lifecycle handlers come from msubsystem; the substub handlers are added later, in
        // Update.
        if (mbs)
        {
            mbs._externspawned += spawned ;
            mbs._externcoldstart += coldstart ;
            mbs._externgetprops += getprops ;
            mbs._externplay += play ;
            mbs._externstop += stop ;
            mbs._externrefresh += refresh ;
            mbs._externinitialize += initialize ;
        }
        
        pleaselinktostub = 1 ;
    }

    private void setbodycolor(Color32 col)
    {
        Renderer tRenderer = gameObject.GetComponent<Renderer>();
        if (tRenderer && tRenderer.material)
        {
            talsaromain.applymatcol(tRenderer.material,col);
        }
    }

    /// <summary>
    /// With no program running, the wheel stops unless something else is driving it.
    /// </summary>
    private void simnoprog()
    {
        if (externaldriving) return ;
        
        gm = 0 ;
    }

    /// <summary>
    /// Converts power to velocity: gm 50 with maxspeed 360 gives 180 degrees/s, and gm 0 engages
    /// the hold.
    /// </summary>
    private void sim()
    {
        HingeJoint joint = GetComponent<HingeJoint>();
        if (joint)
        {
            joint.useMotor = usemotor ;
            JointMotor motorv = joint.motor;
            motorv.force = maxtorque ;
            float speed = gm*maxspeed/100 ;
            applyspeed(ref motorv, speed) ;
            joint.motor = motorv;
        }
    }

    /// <summary>
    /// Maps the scrollbar's 0..1 range to -maxspeed..maxspeed: 0.75 with 360 gives 180, and exactly
    /// 0.5 gives 0, which engages the hold.
    /// </summary>
    private void fromuis()
    {
        HingeJoint joint = GetComponent<HingeJoint>();
        if (joint)
        {
            JointMotor motorv = joint.motor;
            float speed = (scm.value-0.5f)*2*maxspeed;
            applyspeed(ref motorv, speed) ;
            joint.motor = motorv;
        }
    }

    /// <summary>
    /// Shows the velocity as a percentage of maxspeed, so 180 of 360 reads "50%". When maxspeed is
    /// 0 it shows nothing, which avoids dividing by zero.
    /// </summary>
    private void touis()
    {
        HingeJoint joint = GetComponent<HingeJoint>();
        if (joint != null) 
        {
            if (maxspeed == 0) {
                tm.text = "" ;
                return ;
            }
        
            tm.text = ((int)(100*(joint.motor.targetVelocity)/maxspeed)).ToString() + "%"; 
        }
        
    }
    
    private void touis2()
    {
        scm.enabled = true ;

        HingeJoint joint = GetComponent<HingeJoint>();
        if (joint&&maxspeed!=0)
        {
            // Equals 0.5 + v/(2·maxspeed), the inverse of fromuis: 180 of 360 gives 0.75.
            scm.value = 1-(0.5f - (float)(joint.motor.targetVelocity)/(2*maxspeed)) ;
        }

        // The scrollbar is enabled only while its value is written and is left disabled
        // afterwards.
        scm.enabled = false ;

        
    }

    private void setmanu()
    {
        scm.enabled = true ;
    }

    private void setauto()
    {
        scm.enabled = false ;
    }


    /// <summary>
    /// Runs every frame while the flag is positive, walking to the root and caching its substub and
    /// msystem until the substub appears.
    /// </summary>
    private void Update()
    {
        if (pleaselinktostub>0)
        {
            root = gameObject;
            while (root.transform.parent != null)
            {
                root = root.transform.parent.gameObject;
            }
        
            sbs = root.GetComponent<substub>() ;
            M = root.GetComponent<msystem>();
            
            if (sbs)
            {
                if (--pleaselinktostub == 0)
                {
                    sbs.sgetscratchblockandcats += getscratchblockandcats ;
                    sbs.sexterncycle += externcycle ;
                    sbs.sexternsimnoprog += simnoprog ;
                    sbs.sexternsim += sim ;
                    sbs.sgetstartprog += getstartprog ;
                    sbs.saddpfunctions += addpfunctions ;
                    sbs.simportloaded += importloaded ;
                    sbs.sgetpwords += getpwords ;
                    sbs.sgetrkeywords += getrkeywords ;
                    sbs.sexterntouis += touis ;
                    sbs.sexterntouis2 += touis2 ;
                    sbs.sexternfromuis += fromuis ;
                    sbs.ssetauto += setauto ;
                    sbs.ssetmanu += setmanu ;
                    sbs._externgetnetworkpacketlen += getnetworkpacketlen ;
                    sbs._externgetnetworkpacket += getnetworkpacket ;
                    sbs._externreceivenetworkpacket += receivenetworkpacket ;
                    sbs.sexternreset += reset ;
                }
            }
         


        }
    }

	public  void getnetworkpacketlen(bool forsending, ref int len)
	{
		// 28 bytes: three floats for position and four for rotation, at four bytes each.
		len=len+7*4 ;
	}

	public  void getnetworkpacket(ref byte[] b)
	{
        // The order, position then rotation, must match receivenetworkpacket.
        talsaromain.push(ref b, transform.localPosition);
        talsaromain.push(ref b, transform.localRotation);
	}

	public  void receivenetworkpacket(byte[] b, ref int pos, int len)
	{
		// If fewer than 28 bytes remain, nothing is read and pos is left unchanged.
		if(len-pos<7*4) return ;

		Vector3 localpos = new Vector3(0,0,0) ;
		talsaromain.pop(ref b, ref pos, ref localpos) ;
        transform.localPosition = new Vector3(localpos.x,localpos.y,localpos.z) ;
        Quaternion localrot =  new Quaternion() ;
        talsaromain.pop(ref b, ref pos, ref localrot) ;
        transform.localRotation = new Quaternion(localrot.x,localrot.y,localrot.z,localrot.w) ;
	}
}
