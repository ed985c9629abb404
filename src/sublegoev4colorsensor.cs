/*
 * Fits a color sensor part under an ancestor brick and, while physics runs, turns the readings of
 * the linked colorsensor into integer channel and light values. Start hooks the lifecycle methods
 * to the msubsystem's events, and spawned checks the hierarchy before placing the part. Update
 * later hooks three network methods to a substub on the root object. These methods send and
 * receive the part's world position and rotation as one 28-byte block.
 */
using System;
using UnityEngine;

public class sublegoev4colorsensor : MonoBehaviour
{
	public int port;
	public msubsystem mbs;
	public GameObject sensor;
	public colorsensor COL;
	public float value;
	private float _localX;
	private float _localY;
	private float _localZ;
	private float _localRX;
	private float _localRY;
	private float _localRZ;
	private float _localRW;
	private int pleaselinktostub;
	private substub sbs;
	public int rv;
	public int gv;
	public int bv;
	
	public int lv;

	/// <summary>
	/// Editable properties for the part; entries 2 and 3 both edit localScale and point to each
	/// other through linkedpropindex, and port offers the seven choices of the semicolon list.
	/// </summary>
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
			type = typeof(sublegoev4colorsensor), propertyname = "port", name_fr = "Port de la brique",
			name_en = "Brick port", prefabindex = 9, special = 0, linkedpropindex = 0, options = "Aucun;A;B;C;D;E;F"
		}
	};

	private props.prop[] getprops() => props;

	private void coldstart()
	{
		// Rebuilds the collider from the rendered mesh; nothing happens unless both a MeshFilter
		// and a MeshCollider are present.
		MeshFilter mf = GetComponent<MeshFilter>();
		MeshCollider mc = GetComponent<MeshCollider>();
		if (mf && mc)
		{
			mc.sharedMesh = mf.mesh;
		}
	}

	private int spawned(out string error)
	{
		// Returns -1 with a translated message when there is no parent or no ancestor carrying
		// sublegoev4brick; otherwise snaps to local (0, 0.6, 0), rebuilds the collider and returns
		// 0 with an empty error.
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

		// tr ends null only when the walk passed the root without finding the brick component.
		if (tr == null)
		{
			error = language.gettranslation("Cet objet doit avoir un ascendant brique Lego ev4");
			return -1;
		}


		transform.localPosition = new Vector3(0f, 0.6f, 0f);

		coldstart();
		error = "";
		return 0;
	}

	private void stop()
	{
		// Shows the sensor mesh again, frees the joint and clears the reading after a run.
		sensor.GetComponent<Renderer>().enabled = true;
		FixedJoint j;
		j = GetComponent<FixedJoint>();
		if (j)
		{
			j.connectedBody = null;
		}
		value = 0f;
	}

	private void play()
	{
		// Hides the sensor mesh and fixes the part to the direct parent's Rigidbody for the run.
		sensor.GetComponent<Renderer>().enabled = false;
		FixedJoint j;
		j = GetComponent<FixedJoint>();
		if (j && transform.parent != null)
		{
			j.connectedBody = transform.parent.GetComponent<Rigidbody>();
		}

		value = 0f;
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
			float r;
			float g;
			float b;
			// When getshortest fails, every integer output drops to 0 and value keeps what
			// getshortest wrote.
			if (!COL.getshortest(out value,out r, out g, out b))
			{
				rv = 0;
				gv = 0;
				bv = 0;
				lv = 0;
				return;
			}

			// Each channel is scaled by 350 and truncated: r = 0.4 gives rv = 140.
			rv = (int)(350f*r);
			gv = (int)(350f*g);
			bv = (int)(350f*b);
			float h, s, l;
			// The third output of RGBToHSV is the largest channel, so lv is that channel times
			// 100, truncated: r 0.4, g 0.2, b 0.1 gives lv 40.
			Color.RGBToHSV(new Color(r,b,g), out h, out s, out l);
			lv = (int)(l * 100f);
		}
	}

	private void Update()
	{

		if (pleaselinktostub > 0)
		{
			// Retried every frame until the root has a substub; the counter then reaches 0, so the
			// three handlers are added only once.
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
		// Matches the seven floats written by getnetworkpacket, three for position and four for
		// rotation, at 4 bytes each.
		len += 28;
	}

	public void getnetworkpacket(ref byte[] b)
	{
		talsaromain.push(ref b, transform.position);
		talsaromain.push(ref b, transform.rotation);
	}

	public void receivenetworkpacket(byte[] b, ref int pos, int len)
	{
		// Reads only when a whole 28-byte block remains; otherwise pos and the transform are left
		// unchanged.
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

	private static Type[] componentstobesaved = { typeof(midevice), typeof(misubdevice), typeof(msubsystem), typeof(Transform), typeof(Rigidbody), typeof(sublegoev4colorsensor) };
}
