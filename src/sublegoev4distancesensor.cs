/*
 * Fits a distance sensor part under an ancestor brick and, while physics runs, converts the
 * shortest reading of its irsensor into value. When the irsensor reports no hit, value is set to
 * 200. The lifecycle handlers are hooked to the msubsystem in Start. Network handlers are hooked
 * to the root substub from Update, exchanging world position and rotation in a 28-byte block.
 */
using System;
using UnityEngine;

public class sublegoev4distancesensor : MonoBehaviour
{
	public int port;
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
	public irsensor IR;
	private int pleaselinktostub;
	private substub sbs;
	public GameObject[] lights;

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
			type = typeof(sublegoev4distancesensor), propertyname = "port", name_fr = "Port de la brique",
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
	/// Returns -1 with a translated error unless some ancestor carries sublegoev4brick; on success
	/// places the part at local (0, 0.6, 0) and rebuilds its collider.
	/// </summary>
	private int spawned(out string error)
	{
		if (transform.parent == null)
		{
			error = language.gettranslation("Cet objet doit avoir un objet parent");
			return -1;
		}

		Transform tr = transform.parent;
		// Climbs parent by parent; tr is null after the loop only if no ancestor matched.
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


		transform.localPosition = new Vector3(0f, 0.6f, 0f);

		coldstart();
		error = "";
		return 0;
	}

	private void stop()
	{
		// Restores the sensor mesh, releases the joint and resets value when the run ends.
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
		// Hides the sensor mesh and joins the part to the direct parent's Rigidbody while running.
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
		// IR comes from the sensor child, so FixedUpdate depends on that child carrying an
		// irsensor.
		IR = sensor.GetComponent<irsensor>();
		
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
			// No hit gives value 200.
			if (!IR.getshortest(out value))
			{
				value = 200f;
				return;
			}
			// A hit is scaled by 200 and truncated to a whole number: 0.37 gives 74.
			value = (int)(value * 200f);
		}
	}

	private void Update()
	{

		if (pleaselinktostub > 0)
		{
			// Checked each frame until a substub exists on the root; the counter then hits 0 and
			// the three handlers are added only once.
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
		// Three position floats plus four rotation floats, 4 bytes each.
		len += 28;
	}

	public void getnetworkpacket(ref byte[] b)
	{
		talsaromain.push(ref b, transform.position);
		talsaromain.push(ref b, transform.rotation);
	}

	public void receivenetworkpacket(byte[] b, ref int pos, int len)
	{
		// Skips reading, leaving pos untouched, when fewer than 28 bytes remain.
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

	private static Type[] componentstobesaved = { typeof(midevice), typeof(misubdevice), typeof(msubsystem), typeof(Transform), typeof(Rigidbody), typeof(sublegoev4distancesensor) };
}
