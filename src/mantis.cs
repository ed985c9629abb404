/*
 * Holds marker distances fixed while physics runs. play resolves named parts under the topmost
 * ancestor and records four marker-to-marker distances, and FixedUpdate restores them every
 * physics step. Each step first damps the wheels and the p1phy1 and p2phy1 bodies when both wheel
 * hinge motors target zero velocity. It then moves those two bodies onto the p1x5 and p2x5 markers
 * with their fixed joints briefly detached, and turns pairs of parts about local X until each
 * distance is within artiepsilondist of its record. Start must run first, since it finds the root
 * and registers play with mbs; until play fills every reference, FixedUpdate returns at once.
 */
using UnityEngine;

public class mantis : MonoBehaviour
{
    /// <summary>
    /// Types handed to a landsdef on the same object in Start; the array is static, so every mantis
    /// instance passes the same one.
    /// </summary>
    private static System.Type[] componentstobesaved = {
        typeof(misubdevice),
        typeof(Transform),
        typeof(Rigidbody),
        typeof(MeshFilter),
        typeof(MeshRenderer)
    };

    /// <summary>
    /// Empty, so the loop in Start sets nothing and getprops hands the subsystem an empty list.
    /// </summary>
    private props.prop[] props = { };

    private props.prop[] getprops()
    {
        return props;
    }

    /// <summary>
    /// When set, Start subscribes spawned, coldstart, play and getprops to it. play is private and
    /// is reached only through that subscription, so with mbs left null the parts are never
    /// resolved and FixedUpdate keeps returning early.
    /// </summary>
    public msubsystem mbs;

    /// <summary>
    /// First group: p1a1 to p1a4 are the parts FixedUpdate turns, p1x1 to p1x4 are the two marker
    /// pairs whose distances they restore, and p1x5 is where p1phy1 is put back each step.
    /// </summary>
    private GameObject p1a1;
    private GameObject p1a2;
    private GameObject p1x1;
    private GameObject p1x2;
    private GameObject p1a3;
    private GameObject p1a4;
    private GameObject p1x3;
    private GameObject p1x4;
    private GameObject p1phy1;
    private GameObject p1x5;
    /// <summary>
    /// Distances between p1x1 and p1x2, and between p1x3 and p1x4, taken once in play; the pose at
    /// play therefore defines the lengths FixedUpdate holds.
    /// </summary>
    private float p1startdist;
    private float p1startdist2;

    /// <summary>
    /// Second group, with the same roles as the p1 fields, tied to p2startdist and p2startdist2.
    /// </summary>
    private GameObject p2a1;
    private GameObject p2a2;
    private GameObject p2x1;
    private GameObject p2x2;
    private GameObject p2a3;
    private GameObject p2a4;
    private GameObject p2x3;
    private GameObject p2x4;
    private GameObject p2phy1;
    private GameObject p2x5;
    private float p2startdist;
    private float p2startdist2;

    /// <summary>
    /// Topmost ancestor, found in Start. Every name lookup searches its whole hierarchy, so a name
    /// used twice resolves to the first match in depth-first order.
    /// </summary>
    private GameObject root;
    private GameObject rightwheel;
    private GameObject leftwheel;

    Rigidbody RBR;
    Rigidbody RBRW;
    Rigidbody RBLW;

    int pleasegroottorque;
    Vector3 groottorque;

    int gcount;

    float az;

    /// <summary>
    /// Tolerance on distance error, in world units: a search starts only when the error exceeds it
    /// and stops as soon as the error drops below it.
    /// </summary>
    float artiepsilondist = 0.001f;

    /// <summary>
    /// Called through mbs when the subsystem starts playing. Lookups run from root, not from this
    /// object, so parts anywhere in the assembly are found. The four distances are measured here,
    /// so the current pose becomes the target.
    /// </summary>
    void play ()
    {
        RBR = root.GetComponent<Rigidbody>();
        rightwheel=getobjectfromname(root,"rightwheel");
        leftwheel=getobjectfromname(root,"leftwheel");

        p1a1=getobjectfromname(root,"p1a1");
        p1a2=getobjectfromname(root,"p1a2");
        p1x1=getobjectfromname(root,"p1x1");
        p1x2=getobjectfromname(root,"p1x2");
        p1a3=getobjectfromname(root,"p1a3");
        p1a4=getobjectfromname(root,"p1a4");
        p1x3=getobjectfromname(root,"p1x3");
        p1x4=getobjectfromname(root,"p1x4");
        p1x5=getobjectfromname(root,"p1x5");
        p1phy1=getobjectfromname(root,"p1phy1");

        p2a1=getobjectfromname(root,"p2a1");
        p2a2=getobjectfromname(root,"p2a2");
        p2x1=getobjectfromname(root,"p2x1");
        p2x2=getobjectfromname(root,"p2x2");
        p2a3=getobjectfromname(root,"p2a3");
        p2a4=getobjectfromname(root,"p2a4");
        p2x3=getobjectfromname(root,"p2x3");
        p2x4=getobjectfromname(root,"p2x4");
        p2x5=getobjectfromname(root,"p2x5");
        p2phy1=getobjectfromname(root,"p2phy1");

        p1startdist=Vector3.Distance(p1x1.transform.position, p1x2.transform.position);
        p1startdist2=Vector3.Distance(p1x3.transform.position, p1x4.transform.position);
        p2startdist=Vector3.Distance(p2x1.transform.position, p2x2.transform.position);
        p2startdist2=Vector3.Distance(p2x3.transform.position, p2x4.transform.position);

        if (leftwheel)
            RBLW=leftwheel.GetComponent<Rigidbody>();
        if (rightwheel)
            RBRW=rightwheel.GetComponent<Rigidbody>();

        // When any part is missing, only an error is logged. Fields already found stay set, and
        // FixedUpdate's own null check keeps it idle.
        if (rightwheel == null || leftwheel == null || RBR == null || RBLW == null || RBRW == null|| 
            p1a1==null || p1a2==null || p1x1==null || p1x2==null || p1a3==null || p1a4==null || p1x3==null || p1x4==null || p1x5==null || p1phy1==null ||
            p2a1==null || p2a2==null || p2x1==null || p2x2==null || p2a3==null || p2a4==null || p2x3==null || p2x4==null || p2x5==null || p2phy1==null)
        {
            Debug.LogError("mantis init error");
            return;
        }
    }

    void coldstart()
    {
    }

    /// <summary>
    /// Spawn check: an object without a parent is refused with -1 and a translated message;
    /// otherwise coldstart runs and 0 is returned with an empty error.
    /// </summary>
    int spawned(out string error)
    {
        if (transform.parent == null)
        {
            error = language.gettranslation("Cet objet doit avoir un objet parent");
            return -1;
        }
        coldstart();


        error = "";
        return 0;
    }

    /// <summary>
    /// Depth-first, pre-order search. o itself matches when its midevice devicename or its
    /// misubdevice subdevicename equals name, ignoring case; otherwise children are tried in index
    /// order and the first hit is returned. For example, a child whose subdevicename is "LeftWheel"
    /// is found by "leftwheel". A null or empty name returns null without searching.
    /// </summary>
    GameObject getobjectfromname(GameObject o, string name)
    {
        if (name == null || name.Length == 0)
            return null;

        midevice md = o.GetComponent<midevice>();
        if (md != null)
        {
            if (md.devicename.Equals(name, System.StringComparison.OrdinalIgnoreCase) == true)
                return o;
        }

        misubdevice msd = o.GetComponent<misubdevice>();
        if (msd != null)
        {
            if (msd.subdevicename.Equals(name, System.StringComparison.OrdinalIgnoreCase) == true)
                return o;
        }

        for (int i=0; i < o.transform.childCount; i++)
        {
            GameObject f = getobjectfromname(o.transform.GetChild(i).gameObject, name);
            if (f != null)
                return f;
        }

        return null;
    }

    // Use this for initialization
    void Start()
    {
        root = gameObject;
        while (root.transform.parent != null)
        {
            root = root.transform.parent.gameObject;
        }

        landsdef ld = GetComponent<landsdef>();
        if (ld != null)
        {
            ld.componentstobesaved = componentstobesaved;
        }

        for (int i = 0; i < props.Length; i++)
        {
            props[i].go = gameObject;
        }

        if (mbs)
        {
            mbs._externspawned += spawned;
            mbs._externcoldstart += coldstart;
            mbs._externplay += play;
            mbs._externgetprops += getprops;
        }
    }

    /// <summary>
    /// Scales down motion of every Rigidbody in o's subtree: linear velocity is divided by 10 and
    /// angular velocity by 100, so a velocity of (5, 0, 0) becomes (0.5, 0, 0). Children are
    /// visited recursively, and a null o ends that branch.
    /// </summary>
    void recursivesetvelocity(GameObject o)
    {
        if (o == null)
            return;

        Rigidbody rb = o.GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.velocity = new Vector3(rb.velocity.x/10, rb.velocity.y/10, rb.velocity.z/10);
            rb.angularVelocity = new Vector3(rb.angularVelocity.x/100 , rb.angularVelocity.y/100, rb.angularVelocity.z/100);

        }

        for (int i=0; i< o.transform.childCount; i++)
            recursivesetvelocity(o.transform.GetChild(i).gameObject);
    }

    void FixedUpdate()
    {
        if (rightwheel == null || leftwheel == null || RBLW == null || RBRW == null || RBR == null || 
            p1a1==null || p1a2==null || p1x1==null || p1x2==null || p1a3==null || p1a4==null || p1x3==null || p1x4==null || p1x5==null || p1phy1==null ||
            p2a1==null || p2a2==null || p2x1==null || p2x2==null || p2a3==null || p2a4==null || p2x3==null || p2x4==null || p2x5==null || p2phy1==null)
        {
            return;
        }

        // Runs only while Unity steps physics automatically; under manual simulation nothing is
        // damped, moved or solved.
        if (Physics.autoSimulation == true)
        {

            HingeJoint hjr = rightwheel.GetComponent<HingeJoint>();
            HingeJoint hjl = leftwheel.GetComponent<HingeJoint>();
            // Both motors at exactly zero target velocity count as stopped. The wheel velocities
            // are then zeroed, and the two phy1 bodies lose half their velocity every step, for
            // example 4, 2, 1, 0.5 over four steps.
            if (hjl.motor.targetVelocity == 0 && hjr.motor.targetVelocity == 0)
            {
                RBLW.velocity = new Vector3(0, 0, 0);
                RBRW.velocity = new Vector3(0, 0, 0);
                RBLW.angularVelocity = new Vector3(0, 0, 0);
                RBRW.angularVelocity = new Vector3(0, 0, 0);

                Rigidbody rbi1=p1phy1.GetComponent<Rigidbody>();
                rbi1.velocity = new Vector3(rbi1.velocity.x/2 ,  rbi1.velocity.y/2, rbi1.velocity.z/2);
                rbi1.angularVelocity = new Vector3(rbi1.angularVelocity.x/2, rbi1.angularVelocity.y/2 , rbi1.angularVelocity.z/2);
                Rigidbody rbi2=p2phy1.GetComponent<Rigidbody>();
                rbi2.velocity = new Vector3(rbi2.velocity.x/2,  rbi2.velocity.y/2,  rbi2.velocity.z/2);
                rbi2.angularVelocity = new Vector3(rbi2.angularVelocity.x/2 ,  rbi2.angularVelocity.y/2,  rbi2.angularVelocity.z/2);
            }

            // The joint is detached while p1phy1 is moved and then reattached, so the joint is
            // configured afresh from the moved position instead of pulling the body back to where
            // it was.
            FixedJoint fj = p1phy1.GetComponent<FixedJoint>();
            if (fj)
            {
                Rigidbody rb = fj.connectedBody;
                fj.connectedBody = null;
                p1phy1.transform.position = new Vector3(p1x5.transform.position.x,p1x5.transform.position.y,p1x5.transform.position.z);
                fj.connectedBody = rb;
            }

            fj = p2phy1.GetComponent<FixedJoint>();
            if (fj)
            {
                Rigidbody rb = fj.connectedBody;
                fj.connectedBody = null;
                p2phy1.transform.position = new Vector3(p2x5.transform.position.x,p2x5.transform.position.y,p2x5.transform.position.z);
                fj.connectedBody = rb;
            }

            // Step sizes, in degrees per unit of distance; each marker pair starts again from 10.
            float incr_az = 10.0f;
            float incr_ay = 10.0f;
            int n;
            float d;

            n = 0;
            if(artiepsilondist <System.Math.Abs( Vector3.Distance(p1x1.transform.position, p1x2.transform.position) - p1startdist))
            {
            // Each pass turns p1a1 about local X by incr_az times the current distance dist, then
            // turns p1a2 by incr_ay times the same dist, measuring after each turn. A turn that
            // brings the error under tolerance ends the loop. A turn after which the distance
            // exceeds dist flips and halves that step. Example: dist 0.2 and step 10 give a 2
            // degree turn; if the distance then reads 0.21, incr_az becomes -5, giving about -1
            // degree on the next pass. The loop runs at most 100 passes, or 200 turns, per physics
            // step.
            do
            {
                float dist=Vector3.Distance(p1x1.transform.position, p1x2.transform.position);
                p1a1.transform.localEulerAngles = new Vector3(p1a1.transform.localEulerAngles.x + incr_az*dist, p1a1.transform.localEulerAngles.y, p1a1.transform.localEulerAngles.z);
                d=Vector3.Distance(p1x1.transform.position, p1x2.transform.position);
                    if (System.Math.Abs(d - p1startdist) < artiepsilondist)
                        break;
                    if (d > dist)
                        incr_az = -incr_az/2;

                p1a2.transform.localEulerAngles = new Vector3(p1a2.transform.localEulerAngles.x + incr_ay*dist, p1a2.transform.localEulerAngles.y, p1a2.transform.localEulerAngles.z);
                // d is compared here with the dist taken before p1a1 turned, so the p1a2 step
                // reacts to the combined effect of both turns.
                d=Vector3.Distance(p1x1.transform.position, p1x2.transform.position);
                if (System.Math.Abs( d - p1startdist) < artiepsilondist)
                    break;
                    if (d > dist)
                        incr_ay =- incr_ay/2;
                    n++;
            } while (n < 100);
            }

            // Fresh step sizes and counters for the p1x3 and p1x4 pair, which is solved by turning
            // p1a3 and p1a4 against p1startdist2.
            incr_az = 10.0f;
            incr_ay = 10.0f;
            n = 0;
            d = 0;

            if(artiepsilondist <System.Math.Abs( Vector3.Distance(p1x3.transform.position, p1x4.transform.position) - p1startdist2))
            {
            do
            {
                float dist=Vector3.Distance(p1x3.transform.position, p1x4.transform.position);
                p1a3.transform.localEulerAngles = new Vector3(p1a3.transform.localEulerAngles.x + incr_az * dist, p1a3.transform.localEulerAngles.y, p1a3.transform.localEulerAngles.z);
                d=Vector3.Distance(p1x3.transform.position, p1x4.transform.position);
                    if (System.Math.Abs( d - p1startdist2) < artiepsilondist)
                        break;
                    if (d > dist)
                        incr_az = -incr_az/2;

                p1a4.transform.localEulerAngles = new Vector3(p1a4.transform.localEulerAngles.x + incr_ay * dist, p1a4.transform.localEulerAngles.y, p1a4.transform.localEulerAngles.z);
                d=Vector3.Distance(p1x3.transform.position, p1x4.transform.position);
                if (System.Math.Abs( d - p1startdist2) < artiepsilondist)
                    break;
                    if (d > dist)
                        incr_ay =- incr_ay/2;
                n++;
            } while (n < 100);
            }

            incr_az = 10.0f;
            incr_ay = 10.0f;
            n = 0;
            d = 0;

            // The same search for the second group: p2a1 and p2a2 restore the p2x1 to p2x2
            // distance.
            if(artiepsilondist <System.Math.Abs( Vector3.Distance(p2x1.transform.position, p2x2.transform.position) - p2startdist))
            {
            do
            {
                float dist=Vector3.Distance(p2x1.transform.position, p2x2.transform.position);
                p2a1.transform.localEulerAngles = new Vector3(p2a1.transform.localEulerAngles.x + incr_az * dist, p2a1.transform.localEulerAngles.y, p2a1.transform.localEulerAngles.z);
                d=Vector3.Distance(p2x1.transform.position, p2x2.transform.position);
                    if (System.Math.Abs( d - p2startdist) < artiepsilondist)
                        break;
                    if (d > dist)
                        incr_az = -incr_az/2;

                p2a2.transform.localEulerAngles = new Vector3(p2a2.transform.localEulerAngles.x + incr_ay * dist, p2a2.transform.localEulerAngles.y, p2a2.transform.localEulerAngles.z);
                d=Vector3.Distance(p2x1.transform.position, p2x2.transform.position);
                if (System.Math.Abs( d - p2startdist) < artiepsilondist)
                    break;
                    if (d > dist)
                        incr_ay =- incr_ay/2;
                    n++;
            } while (n < 100);
            }

            incr_az = 10.0f;
            incr_ay = 10.0f;
            n = 0;
            d = 0;

            // Last pair: p2a3 and p2a4 restore the p2x3 to p2x4 distance to p2startdist2.
            if(artiepsilondist <System.Math.Abs( Vector3.Distance(p2x3.transform.position, p2x4.transform.position) - p2startdist2))
            {
            do
            {
                float dist=Vector3.Distance(p2x3.transform.position, p2x4.transform.position);
                p2a3.transform.localEulerAngles = new Vector3(p2a3.transform.localEulerAngles.x + incr_az * dist, p2a3.transform.localEulerAngles.y, p2a3.transform.localEulerAngles.z);
                d=Vector3.Distance(p2x3.transform.position, p2x4.transform.position);
                    if (System.Math.Abs( d - p2startdist2) < artiepsilondist)
                        break;
                    if (d > dist)
                        incr_az = -incr_az/2;

                p2a4.transform.localEulerAngles = new Vector3(p2a4.transform.localEulerAngles.x + incr_ay * dist, p2a4.transform.localEulerAngles.y, p2a4.transform.localEulerAngles.z);
                d=Vector3.Distance(p2x3.transform.position, p2x4.transform.position);
                if (System.Math.Abs( d - p2startdist2) < artiepsilondist)
                    break;
                    if (d > dist)
                        incr_ay =- incr_ay/2;
                    n++;
            } while (n < 100);
            }

        }
    }

}
