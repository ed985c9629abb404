/*
 * Simulates a motor part whose rotation is a number advanced each fixed step, with only
 * turningpartvisual turned about local X to show it. The public fields choose the behaviour: mode
 * 0 is idle, 1 runs freely, 2 runs to goalangle and 3 runs until Environment.TickCount reaches
 * stoptime. curspeed is the number of degrees added per fixed step. Start registers spawn, cold
 * start, property, play, stop, initialize and refresh callbacks with the msubsystem and arms a
 * deferred link to the root substub for network pose exchange. Play and stop reset all angle
 * state. Play also welds the FixedJoint to the nearest ancestor Rigidbody and zeroes body
 * velocities.
 */
using System;
using UnityEngine;

public class sublegoev3motor : MonoBehaviour
{
	public int port = 0;
	public int mode = 0;
    /// <summary>
    /// Accumulated angle in degrees, without bounds. Mode 2 tests it against goalangle, and it
    /// drives the visual rotation.
    /// </summary>
    public float currentangle;
    /// <summary>
    /// Tracks the same motion wrapped into [-180, 180] by one ±360 correction per step, which holds
    /// while a step moves at most 360 degrees. For example, 170 + 20 = 190, which becomes -170.
    /// </summary>
    public float currentmoduloangle;
    public float goalangle;
    public float maxspeed = 19.2f;
    public float curspeed;
    public float curpower;
    /// <summary>
    /// curspeed as it stood at the end of the previous auto-simulated step. Mode 2 uses it to
    /// detect a start from zero.
    /// </summary>
    public float lastcurspeed;
    public int stopmode;
    /// <summary>
    /// Compared with Environment.TickCount in mode 3, so it holds a millisecond tick value.
    /// </summary>
    public int stoptime;
    public msubsystem mbs;

	private float _localX;
	private float _localY;
	private float _localZ;

	private float _localRX;
	private float _localRY;
	private float _localRZ;
	private float _localRW;

	/// <summary>
	/// Only this object's Rigidbody velocities are touched, and they are zeroed in play.
	/// turningpartvisual carries the displayed rotation.
	/// </summary>
	public GameObject turningpartphy;
	public GameObject turningpartvisual;

	/// <summary>
	/// Property list returned by getprops. Its port entry offers five options, and Start points
	/// each entry's go at this object.
	/// </summary>
	private props.prop[] props = new props.prop[]
	{
		new props.prop{type=typeof(Transform),propertyname="localPosition",name_fr="Position (m)",name_en="Position (m)",prefabindex=0,linkedpropindex=-1},
		new props.prop{type=typeof(Transform),propertyname="localRotation",name_fr="Rotation (degrés)",name_en="Rotation (degrees)",prefabindex=0,linkedpropindex=-1},
		new props.prop{type=typeof(Transform),propertyname="localScale",name_fr="Echelle",name_en="Scale",prefabindex=0,special=(uint)global::props.special.localscalefactor,linkedpropindex=3},
        new props.prop{type=typeof(Transform),propertyname="localScale",name_fr="Dimension (m)",name_en="Size (m)",prefabindex=0,special=(uint)global::props.special.localscaleabsolute,linkedpropindex=2},
        new props.prop{type=typeof(Rigidbody),propertyname="mass",name_fr="Masse (Kg)",name_en="Mass (Kg)",prefabindex=1,special=(uint)global::props.special.notspecial,linkedpropindex=-1},
        new props.prop{type=typeof(msubsystem),propertyname="visibility",name_fr="Visible",name_en="Visible",prefabindex=2,special=(uint)global::props.special.notspecial,linkedpropindex=0},
		new props.prop{type=typeof(sublegoev3motor),propertyname="port",name_fr="Port de la brique",name_en="Brick port",prefabindex=9,special=(uint)global::props.special.notspecial,linkedpropindex=0,options="Aucun;A;B;C;D"}
	};
	private props.prop[] getprops()
	{
		return this.props;
	}

    /// <summary>
    /// Points the MeshCollider at the MeshFilter's mesh so collisions match the visible shape. It
    /// does nothing if either component is missing.
    /// </summary>
    private void coldstart()
    {
        MeshFilter mf = this.GetComponent<MeshFilter>();
        MeshCollider mc = this.GetComponent<MeshCollider>();

        if (mf && mc)
            mc.sharedMesh = mf.mesh;
    }

    /// <summary>
    /// Succeeds only when some ancestor, starting at the direct parent, carries sublegoev3brick.
    /// Otherwise it returns -1 with a translated message.
    /// </summary>
    private int spawned(out string error)
    {
        if (this.transform.parent==null)
        {
            error = language.gettranslation("Cet objet doit avoir un objet parent");
            return -1;
        }
        Transform BrickTransform = this.transform.parent;

        while (BrickTransform!=null)
        {
            if (BrickTransform.GetComponent<sublegoev3brick>()!=null)
                break;
            BrickTransform = BrickTransform.parent;
        }

        if (BrickTransform == null)
        {
            error= language.gettranslation("Cet objet doit avoir un ascendant brique Lego ev3");
            return -1;
        }

        // After the brick check passes, the motor gets a fixed local rotation and offset relative
        // to its parent before its collider is rebuilt.
        this.transform.localRotation=Quaternion.Euler(-90f,0f,0f);
        this.transform.localPosition = new Vector3(0.56f, -0.121f, -0.478f);

        coldstart();

        error = "";
        return 0;
    }

    /// <summary>
    /// Returns to idle with speed, power, goal and both angles at 0, snaps the visual back to 0
    /// degrees and releases the joint.
    /// </summary>
    private void stop()
	{
		this.mode = 0;
		this.curpower = 0f;
		this.curspeed = 0f;
		this.goalangle = 0;

		this.currentangle = 0f;
        this.currentmoduloangle = 0f;
        this.turningpartvisual.transform.localRotation = UnityEngine.Quaternion.Euler(this.currentangle, 0f, 0f);

		FixedJoint j = GetComponent<FixedJoint>();

		if (j!=null)
			j.connectedBody = null;
    }

	/// <summary>
	/// Clears the same state as stop, so every run begins at angle 0 in idle mode.
	/// </summary>
	private void play()
	{
		this.mode = 0;
		this.curspeed = 0f;
		this.curpower = 0f;
		this.goalangle = 0;

		this.currentangle = 0f;
		this.currentmoduloangle = 0f;
		this.turningpartvisual.transform.localRotation = UnityEngine.Quaternion.Euler(this.currentangle, 0f, 0f);

		//hierarchy  attach: brick -> Bone(cassing of motor with rb)-> motor (rb+kin)
		FixedJoint j = GetComponent<FixedJoint>();

        // Climbs from the direct parent to the first ancestor with a Rigidbody. casing stays null
        // when there is none, and then the joint is left as it was.
        GameObject casing = null;

        if (this.transform.parent!=null )
            casing = this.transform.parent.gameObject;

        while (casing != null && casing.GetComponent<Rigidbody>()==null)
            casing = casing.transform.parent != null ? casing.transform.parent.gameObject : null;

        if (j != null && casing!=null)
            j.connectedBody = casing.GetComponent<Rigidbody>();

        // Clears leftover motion on this body and on the turning part so the run starts at rest.
        // turningpartphy must be assigned.
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb)
        {
            rb.velocity = new Vector3(0f, 0f, 0f);
            rb.angularVelocity = new Vector3(0f, 0f, 0f);
        }

        rb = turningpartphy.GetComponent<Rigidbody>();
        if (rb)
        {
            rb.velocity = new Vector3(0f, 0f, 0f);
            rb.angularVelocity = new Vector3(0f, 0f, 0f);
        }
	}

    static System.Type[] componentstobesaved = {typeof(midevice),typeof(misubdevice),typeof(msubsystem),typeof(Transform),typeof(Rigidbody),typeof(sublegoev3motor)};
    // Use this for initialization
    void Start()
	{
		//for LANDS
		landsdef ld = this.GetComponent<landsdef>();
		if (ld != null)
			ld.componentstobesaved = sublegoev3motor.componentstobesaved;

		for (int i = 0; i < props.Length; i++)
			props[i].go = this.gameObject;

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
		// The mode machine advances only while physics auto-simulates.
		if (Physics.autoSimulation)
		{
			switch (mode)
			{
				// Forces power and speed to 0 on every idle step, which also leaves lastcurspeed
				// at 0 for the next start.
				case 0:
					this.curpower = 0f;
					this.curspeed = 0f;
					break;
				// Advances by curspeed every step with no end condition.
				case 1:
					this.currentangle += this.curspeed;
					this.currentmoduloangle += this.curspeed;
                    if (this.currentmoduloangle > 180)
                        this.currentmoduloangle -= 360f;
                    if (this.currentmoduloangle < -180)
                        this.currentmoduloangle += 360f;
                    this.turningpartvisual.transform.localRotation = UnityEngine.Quaternion.Euler(this.currentangle, 0f, 0f);
					break;
				case 2:
					// Only on the first step after speed goes from zero to nonzero is the sign of
					// curspeed turned toward goalangle. With angle 0, goal 90 and speed -5, the
					// speed becomes +5.
					if (lastcurspeed == 0 && this.curspeed != 0f)
					{
						if (this.currentangle < this.goalangle)
						{
							if (this.curspeed < 0f)
								this.curspeed = -this.curspeed;
						}
						else
						{
							if (this.curspeed>0f)
								this.curspeed = -this.curspeed;
						}
					}
					this.currentangle += this.curspeed;
					this.currentmoduloangle += this.curspeed;
					if (this.currentmoduloangle > 180)
						this.currentmoduloangle -= 360f;
					if (this.currentmoduloangle < -180)
						this.currentmoduloangle += 360f;
					// Ends once the goal is reached or passed, and any overshoot is kept. From 0
					// toward 90, speed 5 stops at exactly 90 after 18 steps, and speed 7 stops at
					// 91 after 13. With speed 0 the run ends only if the angle is already at or
					// past the goal.
					if (this.curspeed >= 0)
					{
						if (this.currentangle >= this.goalangle)
							this.mode = 0;
					}
					else
					{
						if (this.currentangle <= this.goalangle)
							this.mode = 0;
					}
					// The visual is updated even on the step that switches back to idle, so it
					// shows the final angle.
					this.turningpartvisual.transform.localRotation = UnityEngine.Quaternion.Euler(this.currentangle, 0f, 0f);
					break;
				case 3:
					this.currentangle += this.curspeed;
					this.currentmoduloangle += this.curspeed;
					if (this.currentmoduloangle > 180)
						this.currentmoduloangle -= 360f;
					if (this.currentmoduloangle < -180)
						this.currentmoduloangle += 360f;
					this.turningpartvisual.transform.localRotation = UnityEngine.Quaternion.Euler(this.currentangle, 0f, 0f);
					// The angle has already advanced for this step before the deadline is checked.
					if (this.stoptime <= System.Environment.TickCount)
						this.mode = 0;
					break;
			}
			// Recorded after every auto-simulated step, whatever the mode.
			this.lastcurspeed = this.curspeed;
		}
	}

    // Update is called once per frame
    void Update()
	{
		// While physics is not auto-simulating, copies the local position and rotation components
		// into the private fields each frame.
		if (Physics.autoSimulation == false)
        {
            _localX = this.transform.localPosition.x;
            _localY = this.transform.localPosition.y;
            _localZ = this.transform.localPosition.z;

            _localRX = this.transform.localRotation.x;
            _localRY = this.transform.localRotation.y;
            _localRZ = this.transform.localRotation.z;
            _localRW = this.transform.localRotation.w;
        }
        //link port to stub
        if (this.pleaselinktostub > 0)
		{
			// Retried every frame until the root object has a substub. The decrement to 0 then
			// subscribes the network handlers once.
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
		// Reserves 28 bytes: three position floats and four rotation floats, regardless of
		// forsending.
		len += (7 * 4);		//world position,world rotation
	}

	public void getnetworkpacket(ref byte[] b)
	{
		// Sends world pose, position first, in the order receivenetworkpacket expects.
		talsaromain.push(ref b, this.transform.position);
		talsaromain.push(ref b, this.transform.rotation);
	}

	public void receivenetworkpacket(byte[] b, ref int pos, int len)
	{
		// Applies nothing and leaves pos as it was when fewer than 28 bytes remain.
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
    /// Unlike play, which searches upward for a Rigidbody, this connects to the direct parent's
    /// Rigidbody only.
    /// </summary>
    private void initialize()
    {
        FixedJoint j = GetComponent<FixedJoint>();

        if (j && this.transform.parent)
            j.connectedBody = this.transform.parent.gameObject.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Registered as the refresh callback and performs no work.
    /// </summary>
    private void refresh()
    {

    }
}
