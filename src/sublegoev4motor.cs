/*
 * Simulates a motor part fixed under an ancestor brick, turning a visual child by a per-step angle
 * in FixedUpdate according to mode. The motor can coast, run freely, run toward an unbounded angle
 * goal, or run until a tick deadline. Start hooks the lifecycle handlers to the msubsystem. play
 * and stop reset every angle and speed, and play also joins the part to the nearest ancestor
 * Rigidbody. Update hooks the network handlers to the root substub once it exists, sending world
 * position and rotation as 28 bytes.
 */
using System;
using UnityEngine;

public class sublegoev4motor : MonoBehaviour
{
	public int port;

	public int mode;
	// 0: no goals: coasting
	// 1: just change speed, never stops, nor reaches some position goal
	// 2: reach a given "unbounded" angular position goal with a given speed
	// 3: runs until a given stop time
	// the component uses mostly angular uints, in deg or deg/s

	public float currentangle;	// unbounded current angle
	/// <summary>
	/// Wrapped by adding or subtracting 360 once per step, so it stays in range only while each
	/// step's change is at most 360 degrees.
	/// </summary>
	public float currentmoduloangle; // bounded, between -180° and 180°

	public float goalangle;
	public float curspeed; // current angular speed in deg
	public float curpower;
	public float lastcurspeed;
	/// <summary>
	/// stoptime is compared with Environment.TickCount, so it is in milliseconds on that counter.
	/// </summary>
	public int stopmode;
	public int stoptime; // until a given time in the future, after that delay, the angle stays constant


	public float maxspeed = 19.2f;

	public msubsystem mbs;
	private float _localX;
	private float _localY;
	private float _localZ;
	private float _localRX;
	private float _localRY;
	private float _localRZ;
	private float _localRW;

	public GameObject turningpartphy;
	public GameObject turningpartvisual;

	private int pleaselinktostub;
	private substub sbs;

	private props.prop[] props = {
		new props.prop
		{
			type = typeof(Transform), propertyname = "localPosition", name_fr = "Position (m)", name_en = "Position (m)",
			prefabindex = 0, linkedpropindex = -1
		}, new props.prop { type = typeof(Transform), propertyname = "localRotation", name_fr = "Rotation (degrés)", name_en = "Rotation (degrees)", prefabindex = 0, linkedpropindex = -1 },
		new props.prop
		{
			type = typeof(Transform), propertyname = "localScale", name_fr = "Echelle", name_en = "Scale",
			prefabindex = 0, special = 1u, linkedpropindex = 3
		},
		new props.prop
		{
			type = typeof(Transform), propertyname = "localScale", name_fr = "Dimension (m)",
			name_en = "Size (m)", prefabindex = 0, special = 3u, linkedpropindex = 2
		}, new props.prop { type = typeof(Rigidbody), propertyname = "mass", name_fr = "Masse (Kg)", name_en = "Mass (Kg)", prefabindex = 1, special = 0, linkedpropindex = -1 },
		new props.prop
		{
			type = typeof(msubsystem), propertyname = "visibility", name_fr = "Visible", name_en = "Visible",
			prefabindex = 2, special = 0, linkedpropindex = 0
		}, new props.prop
		{
			type = typeof(sublegoev4motor), propertyname = "port", name_fr = "Port de la brique",
			name_en = "Brick port", prefabindex = 9, special = 0, linkedpropindex = 0, options = "Aucun;A;B;C;D;E;F"
		}
	};

	private props.prop[] getprops() => props;

	private void coldstart()
	{
		MeshFilter mf = GetComponent<MeshFilter>();
		MeshCollider mc = GetComponent<MeshCollider>();
		if (mf && mc)
		{
			mc.sharedMesh = mf.mesh;
		}
	}

	/// <summary>
	/// Same ancestor check as the sensors, but a valid motor gets a fixed local pose: Euler (90, 0,
	/// -90) at (0.436, -0.279, -0.314).
	/// </summary>
	private int spawned(out string error)
	{
		if (transform.parent == null)
		{
			error = language.gettranslation("Cet objet doit avoir un objet parent");
			return -1;
		}

		Transform tr = transform.parent;
		while (tr)
		{
			if (tr.GetComponent<sublegoev4brick>())
			{
				break;
			}

			tr = tr.parent;
		}

		if (tr == null)
		{
			error = language.gettranslation("Cet objet doit avoir un ascendant brique Lego ev4");
			return -1;
		}

		transform.localRotation = Quaternion.Euler(90, 0, -90);
		transform.localPosition = new Vector3(0.436f, -0.279f, -0.314f);

		coldstart();
		error = "";
		return 0;
	}

	private void stop()
	{
		// Resetting currentangle to 0 also puts the visual back to its rest rotation.
		mode = 0;
		curspeed = 0f;
		curpower = 0f;
		goalangle = 0;
		currentangle = 0;
		currentmoduloangle = 0;
		turningpartvisual.transform.localRotation = Quaternion.Euler(0, currentangle, 0);

		FixedJoint j;
		j = GetComponent<FixedJoint>();
		if (j)
		{
			j.connectedBody = null;
		}

	}

	private void play()
	{
		mode = 0;
		curspeed = 0f;
		curpower = 0f;
		goalangle = 0;
		currentangle = 0;
		currentmoduloangle = 0;
		turningpartvisual.transform.localRotation = Quaternion.Euler(0, currentangle, 0);

		FixedJoint j;
		j = GetComponent<FixedJoint>();
		GameObject go = null;
		if (transform.parent)
			go = transform.parent.gameObject;
		// Climbs until an ancestor with a Rigidbody is found, which can be above the direct parent
		// used by initialize.
		while (go != null)
		{
			if (go.GetComponent<Rigidbody>() != null)
				break;
			go = go.transform.parent ? go.transform.parent.gameObject : null;
		}
		if (j && go != null)
		{
			j.connectedBody = go.GetComponent<Rigidbody>();
		}

		Rigidbody rb = GetComponent<Rigidbody>();
		if (rb)
		{
			// Clears leftover motion on the body and on the turning part so a run starts from
			// rest.
			rb.velocity = new Vector3(0, 0, 0);
			rb.angularVelocity = new Vector3(0, 0, 0);

		}
		rb = turningpartphy.GetComponent<Rigidbody>();
		if (rb)
		{
			rb.velocity = new Vector3(0, 0, 0);
			rb.angularVelocity = new Vector3(0, 0, 0);

		}

	}

	void Start()
	{
		landsdef ld = GetComponent<landsdef>();
		if (ld)
		{
			ld.componentstobesaved = componentstobesaved;
		}

		int i;
		for (i = 0; i < props.Length; i++)
		{
			props[i].go = gameObject;
		}

		if (mbs)
		{
			mbs._externspawned += spawned;
			mbs._externcoldstart += coldstart;
			mbs._externgetprops += getprops;
			mbs._externplay += play;
			mbs._externstop += stop;
			mbs._externinitialize += initialize;
			mbs._externrefresh += refresh;
		}

		pleaselinktostub = 1;
	}

	void FixedUpdate()
	{
		if (Physics.autoSimulation)
		{
			switch (mode)
			{
				// Coasting zeroes speed and power but leaves the visual at its last angle.
				case 0: // coasting
					curspeed = 0;
					curpower = 0;
					break;
				case 1: // free running
						// never stops, curspeed is the angle added at each physics step
					
					currentangle += curspeed;
					// Example of the wrap: 170 + 19.2 = 189.2 becomes -170.8.
					currentmoduloangle += curspeed;
					if (currentmoduloangle > 180)
					{
						currentmoduloangle -= 360;
					}
					if (currentmoduloangle < -180)
					{
						currentmoduloangle += 360;
					}
					
					turningpartvisual.transform.localRotation = Quaternion.Euler(0, currentangle, 0);
					break;

				case 2: // position goal
					// goes to a specific angular position, with some speed. Never crosses that position
					// positions are expressed in a real, relative to a starting value 0, numeric variable, with possibly any value, even negative ones

					if (lastcurspeed == 0 && curspeed != 0)
					{
						if (currentangle < goalangle)
						{
							if (curspeed < 0)
							{
								curspeed = -curspeed;
							}
						}
						else 
						{
							if (curspeed > 0)
							{
								curspeed = -curspeed;
							}
						}
					}
					currentangle += curspeed;
					currentmoduloangle += curspeed;
					if (currentmoduloangle > 180)
					{
						currentmoduloangle -= 360;
					}
					if (currentmoduloangle < -180)
					{
						currentmoduloangle += 360;
					}
					// The motor stops at the first step that reaches or passes the goal: from 0
					// toward 50 at 19.2 per step the angle goes 19.2, 38.4, 57.6 and the mode
					// drops to 0 at 57.6.
					if (curspeed >= 0)
					{
						if (currentangle >= goalangle)
						{
							mode = 0;
						}

					}
					else
					{
						if (currentangle <= goalangle)
						{
							mode = 0;	
						}
					}
					turningpartvisual.transform.localRotation = Quaternion.Euler(0, currentangle, 0);
					break;

				case 3: // stoptime mode
						// when stoptime is reached, stops

					currentangle += curspeed;
					currentmoduloangle += curspeed;
					if (currentmoduloangle > 180)
					{
						currentmoduloangle -= 360;
					}
					if (currentmoduloangle < -180)
					{
						currentmoduloangle += 360;
					}

					turningpartvisual.transform.localRotation = Quaternion.Euler(0, currentangle, 0);

					// Checked after moving, so the step that reaches stoptime still turns the part
					// once.
					if (stoptime <= System.Environment.TickCount)
					{
						mode = 0;
					}

					break;
			}
			// Recorded after every mode, so after coasting it is 0 and the next start in mode 2
			// re-aims its direction.
			lastcurspeed = curspeed;
		}
	}


	private void Update()
	{
		// While physics is paused the local pose is copied into the private fields each frame.
		if (!Physics.autoSimulation)
		{
			_localX = transform.localPosition.x;
			_localY = transform.localPosition.y;
			_localZ = transform.localPosition.z;
			_localRX = transform.localRotation.x;
			_localRY = transform.localRotation.y;
			_localRZ = transform.localRotation.z;
			_localRW = transform.localRotation.w;
		}

		if (pleaselinktostub > 0)
		{
			// Checked each frame until a root substub exists; the counter then drops to 0 so the
			// handlers attach once.
			sbs = transform.root.GetComponent<substub>();
			if (sbs)
			{
				if (--pleaselinktostub == 0)
				{
					sbs._externgetnetworkpacketlen += getnetworkpacketlen;
					sbs._externgetnetworkpacket += getnetworkpacket;
					sbs._externreceivenetworkpacket += receivenetworkpacket;
				}
			}
		}
	}

	public void getnetworkpacketlen(bool forsending, ref int len)
	{
		len += 28;
	}

	public void getnetworkpacket(ref byte[] b)
	{
		talsaromain.push(ref b, transform.position);
		talsaromain.push(ref b, transform.rotation);
	}

	public void receivenetworkpacket(byte[] b, ref int pos, int len)
	{
		// Needs a full 28-byte block of position and rotation after pos; otherwise nothing is
		// read.
		if ((len - pos) >= 28)
		{
			Vector3 v = new Vector3(0, 0, 0);
			talsaromain.pop(ref b, ref pos, ref v);
			transform.position = new Vector3(v.x, v.y, v.z);
			Quaternion q = new Quaternion(0, 0, 0, 0);
			talsaromain.pop(ref b, ref pos, ref q);
			transform.rotation = new Quaternion(q.x, q.y, q.z, q.w);
		}
	}

	private void initialize()
	{
		FixedJoint j;
		j = GetComponent<FixedJoint>();
		if (j && transform.parent)
		{
			j.connectedBody = transform.parent.gameObject.GetComponent<Rigidbody>();
		}
	}

	private void refresh()
	{
		
	}

	private static Type[] componentstobesaved = { typeof(midevice), typeof(misubdevice), typeof(msubsystem), typeof(Transform), typeof(Rigidbody), typeof(sublegoev4motor) };
}
