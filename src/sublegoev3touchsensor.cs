/*
 * Simulates a touch sensor that must sit somewhere below a Lego EV3 brick in the transform
 * hierarchy. Start hooks the spawn, cold-start, property, play, stop and initialize callbacks into
 * the msubsystem, and Update later links the network callbacks to the root substub. While physics
 * runs automatically, FixedUpdate sets the boolean reading from how far the mobile part has been
 * pushed back. Position and rotation travel over the network as a fixed 28-byte block.
 */
using System;
using UnityEngine;

public class sublegoev3touchsensor : MonoBehaviour
{
	/// <summary>
	/// Editable properties; entries 2 and 3 both edit localScale and point at each other through
	/// linkedpropindex, and the port entry offers five options.
	/// </summary>
	private props.prop[] props = new props.prop[7]
	{
		new props.prop
		{
			type = typeof(Transform),
			propertyname = "localPosition",
			name_fr = "Position (m)",
			name_en = "Position (m)",
			prefabindex = 0,
			linkedpropindex = -1
		},
		new props.prop
		{
			type = typeof(Transform),
			propertyname = "localRotation",
			name_fr = "Rotation (degrés)",
			name_en = "Rotation (degrees)",
			prefabindex = 0,
			linkedpropindex = -1
		},
		new props.prop
		{
			type = typeof(Transform),
			propertyname = "localScale",
			name_fr = "Echelle",
			name_en = "Scale",
			prefabindex = 0,
			special = 1u,
			linkedpropindex = 3
		},
		new props.prop
		{
			type = typeof(Transform),
			propertyname = "localScale",
			name_fr = "Dimension (m)",
			name_en = "Size (m)",
			prefabindex = 0,
			special = 3u,
			linkedpropindex = 2
		},
		new props.prop
		{
			type = typeof(Rigidbody),
			propertyname = "mass",
			name_fr = "Masse (Kg)",
			name_en = "Mass (Kg)",
			prefabindex = 1,
			special = 0u,
			linkedpropindex = -1
		},
		new props.prop
		{
			type = typeof(msubsystem),
			propertyname = "visibility",
			name_fr = "Visible",
			name_en = "Visible",
			prefabindex = 2,
			special = 0u,
			linkedpropindex = 0
		},
		new props.prop
		{
			type = typeof(sublegoev3touchsensor),
			propertyname = "port",
			name_fr = "Port de la brique",
			name_en = "Brick port",
			prefabindex = 9,
			special = 0u,
			linkedpropindex = 0,
			options = "Aucun;1;2;3;4"
		}
	};

	public int port;

	public msubsystem mbs;

	public bool value;

	private float _localX;

	private float _localY;

	private float _localZ;

	private float _localRX;

	private float _localRY;

	private float _localRZ;

	private float _localRW;

	public GameObject mobilepart;

	/// <summary>
	/// Counter that makes Update keep looking for a substub on the root until it finds one, then
	/// subscribes the network callbacks once.
	/// </summary>
	private int pleaselinktostub;

	private substub sbs;

	/// <summary>
	/// Handed to a landsdef on this object in Start.
	/// </summary>
	private static Type[] componentstobesaved = new Type[6]
	{
		typeof(midevice),
		typeof(misubdevice),
		typeof(msubsystem),
		typeof(Transform),
		typeof(Rigidbody),
		typeof(sublegoev3touchsensor)
	};

	private props.prop[] getprops()
	{
		return props;
	}

	/// <summary>
	/// Gives the collider the same mesh that is drawn, when both a MeshFilter and a MeshCollider
	/// are present.
	/// </summary>
	private void coldstart()
	{
		if (GetComponent<MeshFilter>() && GetComponent<MeshCollider>())
		{
			GetComponent<MeshCollider>().sharedMesh = GetComponent<MeshFilter>().mesh;
		}
	}

	/// <summary>
	/// Returns 0 on success or -1 with a translated message, so the caller can refuse a spawn
	/// without a proper parent.
	/// </summary>
	private int spawned(out string error)
	{
		if (transform.parent == null)
		{
			error = language.gettranslation("Cet objet doit avoir un objet parent");
			return -1;
		}
		// Walks up through every ancestor; the loop ends either on a sublegoev3brick or with
		// ancestor null after the root.
		Transform ancestor = transform.parent;
		while (ancestor)
		{
			if (ancestor.GetComponent<sublegoev3brick>())
			{
				break;
			}
			ancestor = ancestor.parent;
		}
		if (ancestor == null)
		{
			error = language.gettranslation("Cet objet doit avoir un ascendant brique Lego ev3");
			return -1;
		}
		// Places the sensor 0.6 units above its parent's origin, then fixes the collider mesh.
		transform.localPosition = new Vector3(0f, 0.6f, 0f);
		coldstart();
		error = "";
		return 0;
	}

	/// <summary>
	/// Releases the joint and returns the plunger to rest so the sensor reads unpressed after
	/// stopping.
	/// </summary>
	private void stop()
	{
		FixedJoint joint = GetComponent<FixedJoint>();
		if (joint)
		{
			joint.connectedBody = null;
		}
		value = false;
		mobilepart.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	private void play()
	{
		FixedJoint joint = GetComponent<FixedJoint>();
		// Joining the parent's Rigidbody makes the sensor move with whatever it is mounted on.
		if (joint && transform.parent != null)
		{
			joint.connectedBody = transform.parent.GetComponent<Rigidbody>();
		}
		mobilepart.transform.localPosition = new Vector3(0f, 0f, 0f);
		value = false;
	}

	private void Start()
	{
		if (GetComponent<landsdef>())
		{
			GetComponent<landsdef>().componentstobesaved = componentstobesaved;
		}
		// Each property entry must refer to this object before the msubsystem asks for them
		// through getprops.
		for (int i = 0; i < props.Length; i++)
		{
			props[i].go = gameObject;
		}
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
		if (Physics.autoSimulation)
		{
			// The plunger counts as pressed once it is pushed more than 0.01 units along negative
			// local z; for example z = -0.02 gives true, z = -0.005 gives false.
			if (mobilepart.transform.localPosition.z < -0.01f)
			{
				value = true;
			}
			else
			{
				value = false;
			}
		}
	}

	private void Update()
	{
		if (pleaselinktostub > 0)
		{
			sbs = transform.root.GetComponent<substub>();
			// The counter only reaches zero when a substub is found, so the three subscriptions
			// happen once; until then the lookup repeats each frame.
			if (sbs && --pleaselinktostub == 0)
			{
				sbs._externgetnetworkpacketlen += new substub.externgetnetworkpacketlen(getnetworkpacketlen);
				sbs._externgetnetworkpacket += new substub.externgetnetworkpacket(getnetworkpacket);
				sbs._externreceivenetworkpacket += new substub.externreceivenetworkpacket(receivenetworkpacket);
			}
		}
	}

	public void getnetworkpacketlen(bool forsending, ref int len)
	{
		// Reserves 28 bytes, the size of three plus four four-byte floats, matching the position
		// and rotation written below.
		len += 28;
	}

	public void getnetworkpacket(ref byte[] b)
	{
		talsaromain.push(ref b, transform.position);
		talsaromain.push(ref b, transform.rotation);
	}

	public void receivenetworkpacket(byte[] b, ref int pos, int len)
	{
		// A packet with fewer than 28 bytes left is ignored, leaving the transform unchanged.
		if (len - pos >= 28)
		{
			Vector3 vector = new Vector3(0f, 0f, 0f);
			talsaromain.pop(ref b, ref pos, ref vector);
			transform.position = new Vector3(vector.x, vector.y, vector.z);
			Quaternion quaternion = default(Quaternion);
			talsaromain.pop(ref b, ref pos, ref quaternion);
			transform.rotation = new Quaternion(quaternion.x, quaternion.y, quaternion.z, quaternion.w);
		}
	}

	private void initialize()
	{
		FixedJoint joint = GetComponent<FixedJoint>();
		if (joint && transform.parent)
		{
			joint.connectedBody = transform.parent.gameObject.GetComponent<Rigidbody>();
		}
	}

	private void refresh()
	{
	}
}
