/*
 * Simulates a sensor part that must sit under a brick ancestor and, while physics auto-simulates,
 * reads a colorsensor component each fixed step into value and four integer outputs. Start
 * registers the part's spawn, cold start, property, play, stop, initialize and refresh callbacks
 * with its msubsystem, then arms a flag that Update uses to subscribe to the root substub once one
 * is found. Play hides the sensor renderer and welds the FixedJoint to the parent's Rigidbody, and
 * stop undoes both and clears value. The network callbacks reserve 28 bytes and send and receive
 * world position and then rotation, in the same order.
 */
using System;
using UnityEngine;

public class sublegoev3colorsensor : MonoBehaviour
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
	/// Set in Start from the sensor object. FixedUpdate dereferences it every auto-simulated step,
	/// so sensor must carry a colorsensor component.
	/// </summary>
	public colorsensor COL;

	/// <summary>
	/// Each of rv, gv and bv is the matching channel from getshortest times 350, truncated toward
	/// zero, so 0.2 gives 70. All four outputs are reset to 0 when getshortest returns false.
	/// </summary>
	public int rv;
	public int gv;
	public int bv;
	/// <summary>
	/// Set to 100 times the HSV value of the three channels, which is their largest component
	/// whatever their order. Channels 0.2, 0.5 and 0.3 give v 0.5 and lv 50.
	/// </summary>
	public int lv;

	/// <summary>
	/// Property descriptors returned by getprops, and Start stamps each one's go with this object.
	/// Entries 2 and 3 both edit localScale, one as a factor and one as an absolute size, and each
	/// names the other in linkedpropindex.
	/// </summary>
	private props.prop[] props = new props.prop[]
	{
		new props.prop{type=typeof(Transform),propertyname="localPosition",name_fr="Position (m)",name_en="Position (m)",prefabindex=0,linkedpropindex=-1},
		new props.prop{type=typeof(Transform),propertyname="localRotation",name_fr="Rotation (degrés)",name_en="Rotation (degrees)",prefabindex=0,linkedpropindex=-1},
		new props.prop{type=typeof(Transform),propertyname="localScale",name_fr="Echelle",name_en="Scale",prefabindex=0,special=(uint)global::props.special.localscalefactor,linkedpropindex=3},
        new props.prop{type=typeof(Transform),propertyname="localScale",name_fr="Dimension (m)",name_en="Size (m)",prefabindex=0,special=(uint)global::props.special.localscaleabsolute,linkedpropindex=2},
        new props.prop{type=typeof(Rigidbody),propertyname="mass",name_fr="Masse (Kg)",name_en="Mass (Kg)",prefabindex=1,special=(uint)global::props.special.notspecial,linkedpropindex=-1},
        new props.prop{type=typeof(msubsystem),propertyname="visibility",name_fr="Visible",name_en="Visible",prefabindex=2,special=(uint)global::props.special.notspecial,linkedpropindex=0},
		new props.prop{type=typeof(sublegoev3colorsensor),propertyname="port",name_fr="Port de la brique",name_en="Brick port",prefabindex=9,special=(uint)global::props.special.notspecial,linkedpropindex=0,options="Aucun;1;2;3;4"}
	};
	private props.prop[] getprops()
	{
		return this.props;
	}

    /// <summary>
    /// Gives the MeshCollider the MeshFilter's mesh so collisions follow the displayed shape. It
    /// does nothing unless both components are present.
    /// </summary>
    private void coldstart()
    {
        MeshFilter mf = this.GetComponent<MeshFilter>();
        MeshCollider mc = this.GetComponent<MeshCollider>();

        if (mf && mc)
            mc.sharedMesh = mf.mesh;
    }

    /// <summary>
    /// The search starts at the direct parent and climbs until an ancestor carries sublegoev3brick.
    /// It returns -1 with a translated message when there is no parent or no such ancestor. On
    /// success it sets a fixed local offset, rebuilds the collider and returns 0 with an empty
    /// error.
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
    /// Shows the sensor again, detaches the joint and zeroes value so the next run starts from 0.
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
    /// Hides the sensor renderer during the run and connects the joint to the direct parent's
    /// Rigidbody. That body is null if the parent has none.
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
    /// Component types handed to a landsdef on the same object in Start, when one exists.
    /// </summary>
    static System.Type[] componentstobesaved = {typeof(midevice),typeof(misubdevice),typeof(msubsystem),typeof(Transform),typeof(Rigidbody),typeof(sublegoev3colorsensor)};
    // Use this for initialization
    void Start()
	{
		this.COL = this.sensor.GetComponent<colorsensor>();

		//for LANDS
		landsdef ld = this.GetComponent<landsdef>();
		if (ld != null)
			ld.componentstobesaved = sublegoev3colorsensor.componentstobesaved;

		for (int i = 0; i < props.Length; i++)
			props[i].go = this.gameObject;

		// Callbacks are registered only when mbs is assigned. Without it the part never receives
		// spawn, play or stop calls.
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

		pleaselinktostub = 1;
	}

    private void FixedUpdate()
    {
        // Sampling happens only while physics auto-simulates. Otherwise the outputs keep their
        // last values.
        if (Physics.autoSimulation)
        {
            float r;
            float g;
            float b;

            // value takes getshortest's first output directly, even when the call returns false.
            bool bp = this.COL.getshortest(out this.value, out r, out g, out b);

            if (bp == false)
            {
                rv = 0;
                gv = 0;
                bv = 0;
                lv = 0;
            }
            else
            {
                rv = (int)(350f * r);
                gv = (int)(350f * g);
                bv = (int)(350f * b);

                float h;
                float s;
                float v;
                Color.RGBToHSV(new Color(r, b, g), out h, out s, out v);

                lv = (int)(v * 100f);
            }
        }
    }

	// Update is called once per frame
	void Update()
	{
		//link port to stub
		if (this.pleaselinktostub > 0)
		{
			// Update retries every frame until the root object has a substub. The counter then
			// falls to 0, so the three network handlers are subscribed once.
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
		// 7 × 4 = 28 bytes, for three position floats and four rotation floats. The same size is
		// reserved whatever forsending is.
		len += (7 * 4);		//world position,world rotation
	}

	public void getnetworkpacket(ref byte[] b)
	{
		talsaromain.push(ref b, this.transform.position);
		talsaromain.push(ref b, this.transform.rotation);
	}

	public void receivenetworkpacket(byte[] b, ref int pos, int len)
	{
		// Reads only when at least 28 bytes remain after pos. Otherwise pos and the transform are
		// left as they were.
		if (len - pos >= (7 * 4))
		{
            Vector3 p = new Vector3(0f,0f,0f);
			talsaromain.pop(ref b, ref pos, ref p);
			this.transform.position = new Vector3(p.x,p.y,p.z);
            Quaternion r = new Quaternion();
			talsaromain.pop(ref b, ref pos, ref r);
            this.transform.rotation = new Quaternion(r.x,r.y,r.z,r.w);
        }
	}

    /// <summary>
    /// Connects the joint to the direct parent's Rigidbody when both a FixedJoint and a parent
    /// exist, as play does.
    /// </summary>
    private void initialize()
    {
        FixedJoint j = GetComponent<FixedJoint>();

        if (j && this.transform.parent)
            j.connectedBody = this.transform.parent.gameObject.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Registered as the refresh callback and does no work.
    /// </summary>
    private void refresh()
    {

    }
}
