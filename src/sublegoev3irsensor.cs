/*
 * Simulates a sensor part attached under a brick ancestor. While physics auto-simulates, it
 * samples an irsensor component each fixed step into a single value: a scaled reading, or 100 when
 * there is none. Start hooks the part's lifecycle callbacks into its msubsystem and arms a
 * deferred subscription to the root substub, which Update completes. Play hides the sensor
 * renderer and welds the FixedJoint to the parent's Rigidbody, and stop restores the renderer,
 * frees the joint and zeroes value. Network callbacks carry world position and rotation as seven
 * floats.
 */
using System;
using UnityEngine;

public class sublegoev3irsensor : MonoBehaviour
{
    public int port = 0;
    public msubsystem mbs;
    public GameObject sensor;

    public float value;

    private float _localX;
    private float _localY;
    private float _localZ;
    private float _localRX;
    private float _localRY;
    private float _localRZ;
    private float _localRW;

    /// <summary>
    /// Looked up in Start from the sensor object and used in every auto-simulated FixedUpdate, so
    /// sensor must carry an irsensor.
    /// </summary>
    public irsensor IR;

    /// <summary>
    /// Returned by getprops for editing. The two localScale entries point at each other through
    /// linkedpropindex, and the port entry lists five options.
    /// </summary>
    private props.prop[] props = new props.prop[]
    {
        new props.prop{type=typeof(Transform),propertyname="localPosition",name_fr="Position (m)",name_en="Position (m)",prefabindex=0,linkedpropindex=-1},
        new props.prop{type=typeof(Transform),propertyname="localRotation",name_fr="Rotation (degrés)",name_en="Rotation (degrees)",prefabindex=0,linkedpropindex=-1},
        new props.prop{type=typeof(Transform),propertyname="localScale",name_fr="Echelle",name_en="Scale",prefabindex=0,special=(uint)global::props.special.localscalefactor,linkedpropindex=3},
        new props.prop{type=typeof(Transform),propertyname="localScale",name_fr="Dimension (m)",name_en="Size (m)",prefabindex=0,special=(uint)global::props.special.localscaleabsolute,linkedpropindex=2},
        new props.prop{type=typeof(Rigidbody),propertyname="mass",name_fr="Masse (Kg)",name_en="Mass (Kg)",prefabindex=1,special=(uint)global::props.special.notspecial,linkedpropindex=-1},
        new props.prop{type=typeof(msubsystem),propertyname="visibility",name_fr="Visible",name_en="Visible",prefabindex=2,special=(uint)global::props.special.notspecial,linkedpropindex=0},
        new props.prop{type=typeof(sublegoev3irsensor),propertyname="port",name_fr="Port de la brique",name_en="Brick port",prefabindex=9,special=(uint)global::props.special.notspecial,linkedpropindex=0,options="Aucun;1;2;3;4"}
    };
    private props.prop[] getprops()
    {
        return this.props;
    }

    /// <summary>
    /// Makes the MeshCollider use the MeshFilter's mesh, only when both exist.
    /// </summary>
    private void coldstart()
    {
        MeshFilter mf = this.GetComponent<MeshFilter>();
        MeshCollider mc = this.GetComponent<MeshCollider>();

        if (mf && mc)
            mc.sharedMesh = mf.mesh;
    }

    /// <summary>
    /// Walks up from the direct parent looking for a sublegoev3brick. It fails with -1 and a
    /// translated message if there is no parent or no such ancestor. Otherwise it moves the part to
    /// a fixed local offset, rebuilds its collider and returns 0.
    /// </summary>
    private int spawned(out string error)
    {
        if (this.transform.parent == null)
        {
            error = language.gettranslation("Cet objet doit avoir un objet parent");
            return -1;
        }
        Transform BrickTransform = this.transform.parent;

        while (BrickTransform != null)
        {
            if (BrickTransform.GetComponent<sublegoev3brick>() != null)
                break;
            BrickTransform = BrickTransform.parent;
        }

        if (BrickTransform == null)
        {
            error = language.gettranslation("Cet objet doit avoir un ascendant brique Lego ev3");
            return -1;
        }

        this.transform.localPosition = new Vector3(0f, 0.6f, 0f);

        coldstart();

        error = "";
        return 0;
    }

    /// <summary>
    /// Makes the sensor visible, releases the joint and zeroes value.
    /// </summary>
    private void stop()
    {
        sensor.GetComponent<Renderer>().enabled = true;

        FixedJoint j = GetComponent<FixedJoint>();

        if (j != null)
            j.connectedBody = null;

        value = 0f;
    }

    /// <summary>
    /// Hides the sensor renderer while running and welds the joint to the direct parent's
    /// Rigidbody. The connected body is null if the parent has no Rigidbody.
    /// </summary>
    private void play()
    {
        sensor.GetComponent<Renderer>().enabled = false;

        FixedJoint j = GetComponent<FixedJoint>();

        if (j != null && this.transform.parent != null)
            j.connectedBody = this.transform.parent.GetComponent<Rigidbody>();

        value = 0f;
    }

    /// <summary>
    /// Assigned to a landsdef on this object in Start, when present.
    /// </summary>
    static System.Type[] componentstobesaved = { typeof(midevice), typeof(misubdevice), typeof(msubsystem), typeof(Transform), typeof(Rigidbody), typeof(sublegoev3irsensor) };
    // Use this for initialization
    void Start()
    {
        this.IR = this.sensor.GetComponent<irsensor>();

        //for LANDS
        landsdef ld = this.GetComponent<landsdef>();
        if (ld != null)
            ld.componentstobesaved = sublegoev3irsensor.componentstobesaved;

        for (int i = 0; i < props.Length; i++)
            props[i].go = this.gameObject;

        // Without mbs, none of the lifecycle callbacks are registered.
        if (mbs)
        {
            mbs._externspawned += new msubsystem.externspawned(spawned);
            mbs._externcoldstart += new msubsystem.externcoldstart(coldstart);
            mbs._externgetprops += new msubsystem.externgetprops(getprops);
            mbs._externplay += new msubsystem.externplay(play);
            mbs._externstop += new msubsystem.externstop(stop);
            mbs._externinitialize += new msubsystem.externstop(initialize);
            mbs._externrefresh += new msubsystem.externstop(refresh);
        }

        // Makes Update look for the root substub until it is found.
        pleaselinktostub = 1;
    }

    private void FixedUpdate()
    {
        // Runs only under automatic physics simulation. Otherwise value keeps its last result.
        if (Physics.autoSimulation)
        {
            // A false result replaces value with 100. A true result scales the reading by 70 and
            // truncates it, so 0.5 gives 35 and 1.43 gives 100.
            bool bp = IR.getshortest(out this.value);

            if (bp == false)
                this.value = 100f;
            else
                this.value = (int)(value * 70f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //link port to stub
        if (this.pleaselinktostub > 0)
        {
            // Checked every frame until the root has a substub. The decrement to 0 then makes the
            // three handler subscriptions happen once.
            this.sbs = this.transform.root.GetComponent<substub>();
            if (this.sbs)
            {
                if (--this.pleaselinktostub == 0)
                {
                    this.sbs._externgetnetworkpacketlen += new substub.externgetnetworkpacketlen(getnetworkpacketlen);
                    this.sbs._externgetnetworkpacket += new substub.externgetnetworkpacket(getnetworkpacket);
                    this.sbs._externreceivenetworkpacket += new substub.externreceivenetworkpacket(receivenetworkpacket);
                }
            }
        }
    }

    private int pleaselinktostub = 0;
    private substub sbs;

    public void getnetworkpacketlen(bool forsending, ref int len)
    {
        // Seven 4-byte floats: three for position and four for rotation.
        len += (7 * 4);     //world position,world rotation
    }

    /// <summary>
    /// Position is written before rotation, matching the read order in receivenetworkpacket.
    /// </summary>
    public void getnetworkpacket(ref byte[] b)
    {
        talsaromain.push(ref b, this.transform.position);
        talsaromain.push(ref b, this.transform.rotation);
    }

    public void receivenetworkpacket(byte[] b, ref int pos, int len)
    {
        // Skipped entirely when fewer than 28 bytes remain after pos, leaving pos unchanged.
        if (len - pos >= (7 * 4))
        {
            Vector3 p = new Vector3(0f,0f,0f);
            talsaromain.pop(ref b, ref pos, ref p);
            this.transform.position = new Vector3(p.x, p.y, p.z);
            Quaternion r;
            r = new Quaternion();
            talsaromain.pop(ref b, ref pos, ref r);
            this.transform.rotation = new Quaternion(r.x, r.y, r.z, r.w);
        }
    }

    /// <summary>
    /// Attaches the joint to the direct parent's Rigidbody when a FixedJoint and a parent both
    /// exist.
    /// </summary>
    private void initialize()
    {
        FixedJoint j = GetComponent<FixedJoint>();

        if (j && this.transform.parent)
            j.connectedBody = this.transform.parent.gameObject.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Registered as the refresh callback and has no body.
    /// </summary>
    private void refresh()
    {

    }
}
