/*
 * Connects a two-wheeled robot that has a projectile launcher and two distance sensors to three
 * components on the same GameObject: msystem, interpretor and ipython. Start subscribes this
 * object's handlers to their events, so block programs reach it through the cycle and value
 * callbacks and Python code reaches it through Apply under the aandd module. After warmup sets
 * run, FixedUpdate sends glm and grm, or the scrollbar positions in manual mode, to driving and
 * mirrors sensor readings onto the UI. FixedUpdate also breaks overloaded hinge joints and records
 * them so restore can rebuild them with the saved poses. The network methods serialize the body,
 * wheels, torso, arms and launched projectiles into packets and apply received packets in the same
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PythonSharp;
using PythonSharp.Language;
using PythonSharp.Exceptions;
using UnityEngine.UI;


public class angelanddemon : MonoBehaviour, IFunction
{
    private msystem M;
    public Angelanddemonussensor se;
    public Angelanddemonussensor sne;
    public Driving driving;
    public aandlaunch launch;
    public GameObject projectilesparents;
    public GameObject manualimage;
    public GameObject autoimage;
    /// <summary>
    /// Motor powers for automatic mode. Each is clamped to -100..100 by whoever sets it (Python mot
    /// or the motor block) and is sent to driving.Drive on every FixedUpdate while run is set and
    /// manual is not.
    /// </summary>
    int glm = 0, grm = 0;
    /// <summary>
    /// Joints watched for breaking in FixedUpdate. A broken joint's slot becomes null and is
    /// skipped until restore puts a new HingeJoint back at the same index.
    /// </summary>
    public HingeJoint[] hjs;
    /// <summary>
    /// Exactly five objects are expected, since saveposs, saverots and both the save and restore
    /// loops are sized to 5.
    /// </summary>
    public GameObject[] gsavepos;
    Vector3[] saveposs=new Vector3[5];
    Quaternion[] saverots=new Quaternion[5];

    bool saveinitialcalled=false;

    interpretor INTER;
    ipython IPY;
    PythonSharp.Machine machine;
    public GameObject whenrun;

    public UnityEngine.UI.Scrollbar sclm;
    public UnityEngine.UI.Scrollbar scrm;
    public UnityEngine.UI.Text tlm;
    public UnityEngine.UI.Text trm;
    public UnityEngine.UI.Slider edistance;
    public UnityEngine.UI.Slider nedistance;
    public UnityEngine.UI.Text textedistance;
    public UnityEngine.UI.Text textnedistance;
    public UnityEngine.UI.Button fire;
    bool uidirty;

    bool run;
    bool manual;
    bool progrunning;

    public GameObject link;
    public GameObject unlink;

    public GameObject torso;
    public GameObject larm;
    public GameObject rarm;
    public GameObject lwheel;
    public GameObject rwheel;
    /// <summary>
    /// Settings of the joints destroyed since the last restore, in the order they broke. Restore
    /// rebuilds each one and then replaces the list with an empty one.
    /// </summary>
    List<jointparams> destroyedjoints=new List<jointparams>();
    /// <summary>
    /// Everything needed to recreate a HingeJoint. listjointpos is its index in hjs, and isawheel
    /// is 0 for no wheel, 1 when it was driving.hjr and 2 when it was driving.hjl.
    /// </summary>
    public struct jointparams
    {
        public GameObject parent;
        public Rigidbody connected;
        public Vector3 axis;
        public Vector3 anchor;
        public Vector3 connectedanchor;
        public int listjointpos;
        public bool usemotor;
        public float motorforce;
        public int isawheel;
    };

    /// <summary>
    /// Manual mode lets the player steer with the two scrollbars, so they are made interactive.
    /// setauto disables them again because FixedUpdate then writes the program's powers into them.
    /// </summary>
    public void setmanual()
    {
        manual = true;
        autoimage.SetActive(false);
        manualimage.SetActive(true);
        sclm.enabled = true;
        scrm.enabled = true;
    }
    public void setauto()
    {
        manual = false;
        autoimage.SetActive(true);
        manualimage.SetActive(false);
        sclm.enabled = false;
        scrm.enabled = false;
    }
    /// <summary>
    /// Records the local pose of the five objects. Restore calls this itself when it has not run
    /// yet, so the first restore always has a baseline.
    /// </summary>
    void is_externrsaveinitial()
    {
        for (int i = 0; i < 5;i++)
        {
            saveposs[i] = gsavepos[i].transform.localPosition;
            saverots[i] = gsavepos[i].transform.localRotation;
        }
        saveinitialcalled = true;
    }
    /// <summary>
    /// Returns the robot to the saved state in this order: spawned projectiles are destroyed, the
    /// launcher is reset, the five poses are written back with zero velocity, and each broken joint
    /// is recreated.
    /// </summary>
    void is_externrestore()
    {
        nlastprojectiles = 0;
        if (!saveinitialcalled) is_externrsaveinitial();
        // Walks the children from the last index down, so each index stays valid while they are
        // destroyed.
        for (int n = projectilesparents.transform.childCount - 1; n >= 0; n--) Destroy(projectilesparents.transform.GetChild(n).gameObject);
        launch.reset();
        for (int i = 0; i < 5; i++)
        {
            gsavepos[i].transform.localPosition = saveposs[i];
            gsavepos[i].transform.localRotation = saverots[i];
            if (gsavepos[i].GetComponent<Rigidbody>())
            {
                gsavepos[i].GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                gsavepos[i].GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
            }
        }
        for (int n = 0; n < destroyedjoints.Count; n++)
        {
            // AddComponent yields a fresh joint, so it is stored back into the same hjs slot that
            // was nulled when the old joint was destroyed.
            HingeJoint jt = destroyedjoints[n].parent.AddComponent<HingeJoint>();
            hjs[destroyedjoints[n].listjointpos] = jt;
            jt.connectedBody = destroyedjoints[n].connected;
            jt.axis = destroyedjoints[n].axis;
            jt.anchor = destroyedjoints[n].anchor;
            jt.connectedAnchor = destroyedjoints[n].connectedanchor;
            jt.useMotor = destroyedjoints[n].usemotor;
            // JointMotor is a struct and the motor property returns a copy, so the copy is changed
            // and assigned back; changing the force on the returned value alone would not reach
            // the joint.
            JointMotor motorq = jt.motor;
            motorq.force = destroyedjoints[n].motorforce;
            jt.motor = motorq;
            // driving still holds the destroyed wheel joints, so its hjr or hjl is re-pointed to
            // the new joint.
            if (destroyedjoints[n].isawheel == 1)
            {
                driving.hjr = jt;
            }
            if (destroyedjoints[n].isawheel == 2)
            {
                driving.hjl = jt;
            }
        }
        destroyedjoints = new List<jointparams>();
    }
    /// <summary>
    /// Prepares a run. Import flags are cleared, so Python must import aandd again before Apply
    /// accepts calls. Motors and stored powers go to zero, both sensors start at 400 like the
    /// sensor's no-hit value, and the robot enters automatic mode with run set.
    /// </summary>
    void is_externwarmup()
    {
        for (int i = 0; i < _importloaded.Length; i++) _importloaded[i] = 0;
        glm = 0;
        grm = 0;
        driving.Drive(0, 0);
        se.distance = 400;
        sne.distance = 400;
        setauto();
        whenrun.SetActive(true);
        run = true;

    }
    /// <summary>
    /// Clears run, which stops FixedUpdate's driving and UI updates, and hides both mode images and
    /// the whenrun object.
    /// </summary>
    void is_externterminate()
    {
        run = false;
        autoimage.SetActive(false);
        manualimage.SetActive(false);
        whenrun.SetActive(false);
    }

    /// <summary>
    /// The ids are the block codes from frblockdef written in decimal. 234881029 is 0xE000005
    /// (distance to something else, read from sne) and 234881030 is 0xE000006 (distance to an
    /// enemy, read from se).
    /// </summary>
    void is_debuginfos(UInt32 id, ref List<iscratch._iSi> piS, UInt32 pos, ref string result)
    {
        if (id == 234881029) result = sne.distance.ToString() + " cm";
        if (id == 234881030) result = se.distance.ToString() + " cm";
    }
    void is_externvalue(UInt32 id, ref iscratch._iS piS, ref double v, UInt32 pos, UInt32 poscvalue)
    {
        switch (id)
        {
            case 234881029: v = sne.distance; break;
            case 234881030: v = se.distance; break;
        }
    }
    void is_externbvalue(UInt32 id, ref iscratch._iS piS, ref bool v, UInt32 pos, UInt32 poscvalue)
    {

    }
    /// <summary>
    /// Runs this robot's action blocks: 234881031 (0xE000007) requests a shot and 234881032
    /// (0xE000008) sets both motor powers. Each block moves execution to next when there is one and
    /// resets its stat through INTER.setstat. The element is copied out of _iSis and written back
    /// so that the change reaches the array.
    /// </summary>
    void is_externcycle(UInt32 id, ref iscratch._iS piS, ref int tobeactivated, int next, int count)
    {
        if (id == 234881031)
        {
            launch.launch = true;
            if (next != -1) tobeactivated = next;
            iscratch._iSi vs = piS._iSis[count];
            INTER.setstat(ref vs.stat, 0);
            piS._iSis[count] = vs;
        }
        if (id == 234881032)
        {
            if (next != -1) tobeactivated = next;
            // Block inputs are truncated to int and clamped, so 150 becomes 100 and -250 becomes
            // -100. The value computed at position 1 goes to grm and the one at position 3 goes to
            // glm.
            int lm = (int)INTER.computevalue(ref piS, (UInt32)count, 1);
            int rm = (int)INTER.computevalue(ref piS, (UInt32)count, 3);
            if (lm > 100) lm = 100;
            if (lm < -100) lm = -100;
            if (rm > 100) rm = 100;
            if (rm < -100) rm = -100;
            glm = rm;
            grm = lm;
            iscratch._iSi vs = piS._iSis[count];
            INTER.setstat(ref vs.stat, 0);
            piS._iSis[count] = vs;
        }
    }
    /// <summary>
    /// Single entry point for every Python function registered in ip_addpfunctions, with the name
    /// choosing the action. Calls throw a TypeError until the aandd import has set
    /// _importloaded[0]. Functions without a result return null, and the two distance queries
    /// return the sensor's current int.
    /// </summary>
    public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string, object> namedArguments)
    {
        if (_importloaded[0] == 0) throw new TypeError("no aandd module imported");
        if (name == "aandd_mot")
        {
            if ((arguments == null) || (arguments.Count != 2 || (namedArguments != null && namedArguments.Count != 0))) throw new TypeError("aandd.mot expect 2 arguments");
            float r = 0;
            float l = 0;
            // Arguments go through ToString and float.TryParse, so a value that fails to parse
            // counts as 0. The cast truncates toward zero, so 57.9 becomes 57 and -57.9 becomes
            // -57.
            float.TryParse(arguments[0].ToString(), out r);
            float.TryParse(arguments[1].ToString(), out l);
            int right = (int)r;
            int left = (int)l;
            if (right > 100) right = 100;
            if (right < -100) right = -100;
            if (left > 100) left = 100;
            if (left < -100) left = -100;
            glm = left;
            grm = right;
            // Driving applies the powers at once. FixedUpdate keeps re-sending glm and grm
            // afterwards while a program runs in automatic mode.
            driving.Drive(glm, grm);
        }
        if (name == "aandd_shoot")
        {
            if ((arguments != null && arguments.Count != 0) || (namedArguments != null && namedArguments.Count != 0)) throw new TypeError("aandd.shoot expect no arguments");
            launch.launch = true;
        }
        if (name == "aandd_disttoenemy")
        {
            if ((arguments != null && arguments.Count != 0) || (namedArguments != null && namedArguments.Count != 0)) throw new TypeError("aandd.disttoenemy expect no argument");
            return se.distance;
        }
        if (name == "aandd_disttonotanenemy")
        {
            if ((arguments != null && arguments.Count != 0) || (namedArguments != null && namedArguments.Count != 0)) throw new TypeError("aandd.disttonotanenemy expect no argument");
            return sne.distance;
        }
        return null;
    }


    /// <summary>
    /// Maps each dotted Python name to the environment name registered in ip_addpfunctions, which
    /// is the name Apply compares against.
    /// </summary>
    public static ipython.keyword[] keywords = new ipython.keyword[] {
new ipython.keyword() { o="aandd.mot", n="aandd_mot"},
new ipython.keyword() { o="aandd.shoot", n="aandd_shoot" },
new ipython.keyword() { o="aandd.disttoenemy", n="aandd_disttoenemy" },
new ipython.keyword() { o="aandd.disttonotanenemy", n="aandd_disttonotanenemy" },
};
    /// <summary>
    /// One block per line, with fields separated by '#'. The hex code in the third field is the id
    /// that the interpretor callbacks test in decimal. The string is passed through
    /// language.gettranslation before use.
    /// </summary>
    string frblockdef =
"regular#2#e000008#Mot. droit {V:100}% et Mot. gauche {V:100}%#f06080#f0bfff\r\n" +
"regular#2#e000007#Tirer un projectile#f06080#f0bfff\r\n" +
"value#2#e000006#Distance à un ennemi en cm#f06080#f0bfff\r\n" +
"value#2#e000005#Distance à autre chose qu'un ennemi en cm#f06080#f0bfff";

    string frcatdef = "Anges et démons#2#ff6699";
    /// <summary>
    /// Pairs of entries: a Python word or call pattern followed by its help text, in French.
    /// pwordsen holds the same pairs in English.
    /// </summary>
    string[] pwordsfr = new string[]
    {
"aandd","Bibilothèque pour angel and daemon",
"aandd.mot(50,50)","aandd.mot(<droite>,<gauche>)\nParamètres: défini la puissance des moteurs droit et gauche entre -100 et 100",
"aandd.shoot()","Tire un projectile",
"aandd.disttoenemy()","Retourne la distance à un enemmi en cm",
"aandd.disttonotanenemy()","Retourne la distance en cm à autre chose qu'un ennemi"
    };
    string[] pwordsen = new string[]
    {
"aandd","angel and daemon library",
"aandd.mot(50,50)","aandd.mot(<right>,<left>)\nArguments: set the right and left motors power between -100 and 100",
"aandd.shoot()","Fire a projectile",
"aandd.disttoenemy()","Return the distance to an enemy in cm",
"aandd.disttonotanenemy()","Return the distance to something else than an enemy in cm"
    };
    string startpythonfr =
"#Script Python associé au robot Angel and Daemon\n\n" +
"# aandd.mot(<droite>,<gauche>)\n" +
"# aandd.shoot()\n" +
"# aandd.disttoenemy()\n" +
"# aandd.disttonotanenemy()\n" +
"\n\nimport aandd\n\n";

    string startpythonen =
"#Python script for the angel and daemon robot\n\n" +
"# aandd.mot(<right>,<left>)\n" +
"# aandd.shoot()\n" +
"# aandd.disttoenemy()\n" +
"# aandd.distnotanenemy()\n" +
"\n\nimport aandd\n\n";

    /// <summary>
    /// One flag per name in _imports, at the same index. ip_importloaded sets it, is_externwarmup
    /// clears every flag, and Apply refuses calls while index 0 is 0.
    /// </summary>
    int[] _importloaded = new int[1];
    string[] _imports = new string[] { "aandd" };
    /// <summary>
    /// The same object is bound to all four names, so Apply has to branch on the name it receives.
    /// </summary>
    void ip_addpfunctions(ref PythonSharp.Machine _machine)
    {
        machine = _machine;
        machine.environment.SetValue("aandd_mot", this);
        machine.environment.SetValue("aandd_shoot", this);
        machine.environment.SetValue("aandd_disttoenemy", this);
        machine.environment.SetValue("aandd_disttonotanenemy", this);
    }
    void ip_getscratchblocksandcats(ref string cats, ref string blks)
    {
        cats = language.gettranslation(frcatdef);
        blks = language.gettranslation(frblockdef);
    }
    void ip_getrkeywords(ref ipython.keyword[] rkeywords)
    {
        rkeywords = keywords;
    }
    void ip_getimports(ref string[] imports)
    {
        imports = _imports;
    }

    void ip_importloaded(int pos)
    {
        _importloaded[pos] = 1;
    }
    void ip_getpwords(ref string[] pwords)
    {
        // Only "fr" selects French; any other language gets the English list.
        if (language.newlang == "fr")
        {
            pwords = pwordsfr;
            return;
        }
        pwords = pwordsen;
    }
    void ip_getstartprog(ref string startprog)
    {
        if (language.newlang == "fr")
        {
            startprog = startpythonfr;
            return;
        }
        startprog = startpythonen;
    }
    /// <summary>
    /// Subscribes to each host only if that component exists on this GameObject. It then calls
    /// is_externterminate so that run starts false and the run UI starts hidden.
    /// </summary>
    void Start()
    {
        uidirty = true;

        IPY = gameObject.GetComponent<ipython>();
        INTER = gameObject.GetComponent<interpretor>();
        M = gameObject.GetComponent<msystem>();
        if (M)
        {
            M.externrestore += new msystem.is_externrestore(is_externrestore);
            M.externsaveinitial += new msystem.is_externsaveinitial(is_externrsaveinitial);
            M.externprogmodechanged += new msystem.is_externprogmodechanged(ip_externprogmodechanged);
            M.getscratchblockandcats += new msystem.ip_getscratchblocksandcats(ip_getscratchblocksandcats);
            M.externwarmupeevent += new msystem.is_externwarmup(is_externwarmup);
            M.externterminateevent += new msystem.is_externterminate(is_externterminate);
            M.externclone += new msystem.is_externclone(clone);
            M.getnetworkpacketlen += new msystem.is_getnetworkpacketlen(getnetworkpacketlen);
            M.getnetworkpacket += new msystem.is_getnetworkpacket(getnetworkpacket);
            M.receivenetworkpacket += new msystem.is_receivenetworkpacket(receivenetworkpacket);
        }
        if (INTER)
        {
            INTER.externcycleevent += new interpretor.is_externcycle(is_externcycle);
            INTER.externvalueevent += new interpretor.is_externvalue(is_externvalue);
            INTER.externbvalueevent += new interpretor.is_externbvalue(is_externbvalue);
            INTER.externdebuginfosevent += new interpretor.is_externdebuginfos(is_debuginfos);

        }
        if (IPY)
        {
            IPY.externgetpwords += new ipython.ip_getpwords(ip_getpwords);
            IPY.externgetstartprog += new ipython.ip_getstartprog(ip_getstartprog);
            IPY.externgetimports += new ipython.ip_getimports(ip_getimports);
            IPY.externimportloaded += new ipython.ip_importloaded(ip_importloaded);
            IPY.externaddpfunctions += new ipython.ip_addpfunctions(ip_addpfunctions);
            IPY.externgetrkeywords += new ipython.ip_getrkeywords(ip_getrkeywords);
        }
        is_externterminate();
    }
    void FixedUpdate()
    {
        // Returns at once while talsaromain.multiuserclientconnected is positive, so in that state
        // no joints are broken and no motors are driven here.
        if (talsaromain.multiuserclientconnected > 0) return;
        for (int n = 0; n < hjs.Length; n++)
        {
            if (hjs[n] != null)
            {
                Vector3 v = hjs[n].currentForce;
                bool destroyit = false;
                // A joint breaks when its force or its torque magnitude exceeds 400. Its settings
                // are saved first because restore needs them to rebuild it.
                if (v.magnitude > 400) destroyit = true;
                v = hjs[n].currentTorque;
                if (v.magnitude > 400) destroyit = true;
                if (destroyit)
                {
                    jointparams jp;
                    jp.parent = hjs[n].gameObject;
                    jp.connected = hjs[n].connectedBody;
                    jp.axis = hjs[n].axis;
                    jp.anchor = hjs[n].anchor;
                    jp.connectedanchor = hjs[n].connectedAnchor; ;
                    jp.listjointpos = n;
                    jp.usemotor = hjs[n].useMotor;
                    jp.motorforce = hjs[n].motor.force;
                    jp.isawheel = 0;
                    // isawheel tells restore which of driving's wheel references must be
                    // re-pointed to the rebuilt joint.
                    if (hjs[n] == driving.hjr) jp.isawheel = 1;
                    if (hjs[n] == driving.hjl) jp.isawheel = 2;
                    destroyedjoints.Add(jp);
                    Destroy(hjs[n]);
                    hjs[n] = null;
                }

            }
        }
        if (uidirty)
        {
            uidirty = false;
        }
        if (run)
        {
            if (M.monitoredios)
            {
                float fl = 0;
                float fr = 0;
                driving.getvelocity(ref fl, ref fr);
                // getvelocity fills fl and fr, and the labels show half of each: tlm shows half of
                // fr and trm half of fl, so an fr of 120 displays "60%".
                tlm.text = (fr / 2.0f).ToString() + "%";
                trm.text = (fl / 2.0f).ToString() + "%";
                edistance.value = se.distance;
                textedistance.text = se.distance.ToString() + " cm";
                nedistance.value = sne.distance;
                textnedistance.text = sne.distance.ToString() + " cm";
            }
            if (manual)
            {
                if (M.monitoredios)
                {
                    // Scrollbar values 0..1 become powers -200..200 around the centre: 0.5 gives
                    // 0, 0.75 gives 100 and 1.0 gives 200.
                    driving.Drive((int)((sclm.value - 0.5f) * 400.0f), (int)((scrm.value - 0.5f) * 400.0f));
                }
            }
            else
            {
                // Without a running program the stored powers are zeroed, so the robot stops when
                // the program ends.
                if (!progrunning)
                {
                    glm = 0;
                    grm = 0;
                }
                driving.Drive(glm, grm);
                if (M.monitoredios)
                {
                    sclm.enabled = true;
                    // Inverse of the program's power range onto the scrollbar: power 100 gives
                    // 1.0, 0 gives 0.5 and -100 gives 0.0. The scrollbar is enabled just for the
                    // assignment and disabled again, which keeps it non-interactive in automatic
                    // mode.
                    sclm.value = 1.0f - (0.5f - (glm / 200.0f));
                    sclm.enabled = false;
                    scrm.enabled = true;
                    scrm.value = 1.0f - (0.5f - (grm / 200.0f));
                    scrm.enabled = false;
                }
            }
        }



    }
    public void ip_externprogmodechanged(bool running)
    {
        progrunning = running;
    }

    private void Update()
    {
    }

    public void clone(msystem m)
    {
        uidirty = true;
    }

    /// <summary>
    /// The fire button acts only in manual mode; programs shoot through the shoot block or
    /// aandd.shoot instead.
    /// </summary>
    public void dofire()
    {
        if (manual)
        {
            launch.launch = true;
        }
    }
    public void onlink()
    {
        link.SetActive(true);
        unlink.SetActive(false);
    }
    public void onunlink()
    {
        link.SetActive(false);
        unlink.SetActive(true);
    }
    /// <summary>
    /// While link is active the two scrollbars move together. The inequality check makes the other
    /// handler do nothing once both values match.
    /// </summary>
    public void onscrmchange()
    {
        if (link.activeInHierarchy && sclm.value != scrm.value) sclm.value = scrm.value;
    }
    public void onsclmchange()
    {
        if (link.activeInHierarchy && sclm.value != scrm.value) scrm.value = sclm.value;
    }
    /* network */
    int lastsendtick = 0;
    /// <summary>
    /// Last sent poses, used to detect changes. Index 0 is the root's world pose, 1 the right
    /// wheel, 2 the left wheel, 3 the torso, 4 the left arm, 5 the right arm, and 6+n the n-th
    /// launched projectile.
    /// </summary>
    Vector3[] lastv=null;
    Quaternion[] lastq=null;
    int nlastprojectiles = 0;
    bool lastvisibleprojectile=false;
    /// <summary>
    /// Decides whether a packet is due and returns its size, or 0 when nothing needs sending. When
    /// forsending is false a size is always returned. When sending, a packet is due if the keyframe
    /// delay has passed, the projectile count differs from the last packet, or talsaromain.isdiff
    /// reports a change in any tracked pose.
    /// </summary>
    public int getnetworkpacketlen(bool forsending)
    {
        // The caches are reallocated whenever the projectile count changes, which discards the
        // previous values.
        if (lastv==null||lastv.Length != 6 + projectilesparents.transform.childCount) lastv = new Vector3[6 + projectilesparents.transform.childCount];
        if (lastq == null || lastq.Length != 6 + projectilesparents.transform.childCount) lastq = new Quaternion[6 + projectilesparents.transform.childCount];

        int len = 0;
        bool sendit=false;
        if (!forsending)
        {
            sendit = true;
        }
        else if (((System.Environment.TickCount - lastsendtick) > talsaromain.networkkeyframedelay))
        {
            sendit = true;
        }
        else
        {
            if (nlastprojectiles != projectilesparents.transform.childCount) sendit = true;
            else if (
                talsaromain.isdiff(transform.position, lastv[0]) ||
                talsaromain.isdiff(transform.rotation, lastq[0]) ||
                talsaromain.isdiff(rwheel.transform.localPosition, lastv[1]) ||
                talsaromain.isdiff(rwheel.transform.localRotation, lastq[1]) ||
                talsaromain.isdiff(lwheel.transform.localPosition, lastv[2]) ||
                talsaromain.isdiff(lwheel.transform.localRotation, lastq[2]) ||
                talsaromain.isdiff(torso.transform.localPosition, lastv[3]) ||
                talsaromain.isdiff(torso.transform.localRotation, lastq[3]) ||
                talsaromain.isdiff(larm.transform.localPosition, lastv[4]) ||
                talsaromain.isdiff(larm.transform.localRotation, lastq[4]) ||
                talsaromain.isdiff(rarm.transform.localPosition, lastv[5]) ||
                talsaromain.isdiff(rarm.transform.localRotation, lastq[5])
                ) sendit = true;
            else
            {
                for (int n = 0; n < projectilesparents.transform.childCount; n++)
                {
                    if (talsaromain.isdiff(projectilesparents.transform.GetChild(n).localPosition, lastv[6 + n]))
                    {
                        sendit = true;
                        break;
                    }
                    if (talsaromain.isdiff(projectilesparents.transform.GetChild(n).localRotation, lastq[6 + n]))
                    {
                        sendit = true;
                        break;
                    }
                }
            }
        }
        if (sendit)
        {
            // Layout: a 4-byte length, then 3 × 4 + 4 × 4 = 28 bytes per position and rotation
            // pair, then the 4-byte visibility flag and the 4-byte projectile count. With two
            // projectiles: 4 + 8 × 28 + 4 + 4 = 236.
            len = 4 + ((6 + projectilesparents.transform.childCount) * (3 * 4 + 4* 4))+4+4;
        }
        return len;
    }
    /// <summary>
    /// Writes fields in exactly the order receivenetworkpacket reads them and copies each sent
    /// value into lastv and lastq, so later length checks compare against what was actually sent.
    /// The length is computed first because the header holds the total size; a mismatch with the
    /// built packet is only logged.
    /// </summary>
    public byte[] getnetworkpacket()
    {
        int len = getnetworkpacketlen(true);
        byte[] packet=new byte[0];
        talsaromain.push(ref packet, len);
        talsaromain.push(ref packet, transform.position);
        lastv[0] = talsaromain.clone(transform.position);
        talsaromain.push(ref packet, transform.rotation);
        lastq[0] = talsaromain.clone(transform.rotation);
        talsaromain.push(ref packet, rwheel.transform.localPosition);
        lastv[1] = talsaromain.clone(rwheel.transform.localPosition);
        talsaromain.push(ref packet, rwheel.transform.localRotation);
        lastq[1] = talsaromain.clone(rwheel.transform.localRotation);
        talsaromain.push(ref packet, lwheel.gameObject.transform.localPosition);
        lastv[2] = talsaromain.clone(lwheel.gameObject.transform.localPosition);
        talsaromain.push(ref packet,lwheel.gameObject.transform.localRotation);
        lastq[2] = talsaromain.clone(lwheel.gameObject.transform.localRotation);
        talsaromain.push(ref packet, torso.transform.localPosition);
        lastv[3] = talsaromain.clone(torso.transform.localPosition);
        talsaromain.push(ref packet, torso.transform.localRotation);
        lastq[3] = talsaromain.clone(torso.transform.localRotation);
        talsaromain.push(ref packet, larm.transform.localPosition);
        lastv[4] = talsaromain.clone(larm.transform.localPosition);
        talsaromain.push(ref packet, larm.transform.localRotation);
        lastq[4] = talsaromain.clone(larm.transform.localRotation);
        talsaromain.push(ref packet, rarm.transform.localPosition);
        lastv[5] = talsaromain.clone(rarm.transform.localPosition);
        talsaromain.push(ref packet, rarm.transform.localRotation);
        lastq[5] = talsaromain.clone(rarm.transform.localRotation);
        talsaromain.push(ref packet, launch.projectile.activeSelf ? 1 : 0);
        lastvisibleprojectile = launch.projectile.activeSelf;
        talsaromain.push(ref packet, projectilesparents.transform.childCount);
        nlastprojectiles = projectilesparents.transform.childCount;
        for (int n = 0; n < projectilesparents.transform.childCount; n++)
        {
            talsaromain.push(ref packet, projectilesparents.transform.GetChild(n).localPosition);
            lastv[6 + n] = talsaromain.clone(projectilesparents.transform.GetChild(n).localPosition);
            talsaromain.push(ref packet, projectilesparents.transform.GetChild(n).localRotation);
            lastq[6 + n]= talsaromain.clone(projectilesparents.transform.GetChild(n).localRotation);
        }
        // Restarts the keyframe timer used by getnetworkpacketlen.
        lastsendtick = System.Environment.TickCount;
        if (packet.Length != len) Debug.LogError("packet len error");
        return packet;
    }
    /// <summary>
    /// Applies a packet only when its leading length equals the received byte count; any other
    /// packet is ignored. Fields are popped in the sender's order, with each pop advancing pos.
    /// </summary>
    public void receivenetworkpacket(byte[] packet)
    {
        int pos = 0;
        int len = 0;
        if (packet.Length >= 4)
        {
            talsaromain.pop(ref packet, ref pos, ref len);
        }
        if (packet.Length == len)
        {
            Vector3 v = new Vector3(0,0,0);
            talsaromain.pop(ref packet, ref pos, ref v);
            transform.position = new Vector3(v.x, v.y, v.z);
            Quaternion q=new Quaternion();
            talsaromain.pop(ref packet, ref pos, ref q);
            transform.rotation = new Quaternion(q.x, q.y, q.z, q.w);
            talsaromain.pop(ref packet, ref pos, ref v);
            talsaromain.pop(ref packet, ref pos, ref q);
            rwheel.transform.localPosition = v;
            rwheel.transform.localRotation = q;
            talsaromain.pop(ref packet, ref pos, ref v);
            talsaromain.pop(ref packet, ref pos, ref q);
            lwheel.transform.localPosition = v;
            lwheel.transform.localRotation = q;
            talsaromain.pop(ref packet, ref pos, ref v);
            talsaromain.pop(ref packet, ref pos, ref q);
            torso.transform.localPosition = v;
            torso.transform.localRotation = q;
            talsaromain.pop(ref packet, ref pos, ref v);
            talsaromain.pop(ref packet, ref pos, ref q);
            larm.transform.localPosition = v;
            larm.transform.localRotation = q;
            talsaromain.pop(ref packet, ref pos, ref v);
            talsaromain.pop(ref packet, ref pos, ref q);
            rarm.transform.localPosition = v;
            rarm.transform.localRotation = q;
            int isvisible = 0;
            talsaromain.pop(ref packet, ref pos, ref isvisible);
            launch.projectile.SetActive(isvisible == 1);
            int c = 0;
            talsaromain.pop(ref packet, ref pos, ref c);
            // Rejects a count that is negative or larger than the remaining bytes can hold at 28
            // bytes per projectile; with 56 bytes left, at most 2 are accepted. The body, wheel
            // and arm poses are already applied by this point.
            if (c < 0 || c > (packet.Length - pos) / (3 * 4 + 4 * 4)) return;
            // Brings the number of local projectile copies to c, either by creating copies of the
            // held projectile or by destroying extras from the end. This way the first c children
            // are the ones updated below.
            if (projectilesparents.transform.childCount != c)
            {
                if (projectilesparents.transform.childCount < c) {
                    for (int n=projectilesparents.transform.childCount;n<c;n++)
                    {
                        GameObject go;
                        go = Instantiate(launch.projectile);
                        go.transform.SetParent(projectilesparents.transform);
                     }
                } else
                {
                    for (int n = projectilesparents.transform.childCount-1; n >= c; n--)
                    {
                        Destroy(projectilesparents.transform.GetChild(n).gameObject);
                    }
                }
            }
            int q2;
            for (q2=0;q2<c;q2++)
            {
                talsaromain.pop(ref packet, ref pos, ref v);
                talsaromain.pop(ref packet, ref pos, ref q);
                projectilesparents.transform.GetChild(q2).localPosition = v;
                projectilesparents.transform.GetChild(q2).localRotation = q;
                // The held projectile is hidden after a launch, and copies of an inactive object
                // start inactive, so each updated copy is activated explicitly.
                projectilesparents.transform.GetChild(q2).gameObject.SetActive(true);
            }
        }
    }
}
