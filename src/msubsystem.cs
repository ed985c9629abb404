using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component of every part of a system. The part's behaviour script subscribes to its lifecycle
/// events (spawned in the device editor, cold start after loading, initialize, play, stop,
/// refresh after an edit) and gives its inspector props; this class also keeps the part's pose
/// for the return after a run, its visibility, its I/O panel and its colours in the device tree.
/// </summary>
public class msubsystem : MonoBehaviour
{
	public delegate int externspawned(out string error);
	public delegate void externcoldstart();
	public delegate props.prop[] externgetprops();
	public delegate void externplay();
	public delegate void externstop();

	public externspawned _externspawned;
	public externcoldstart _externcoldstart;
	public externgetprops _externgetprops;
	public externplay _externplay;
	public externstop _externstop;
	public externstop _externinitialize;
	public externstop _externrefresh;

	/// <summary>
	/// Name of the part's kind, e.g. "port.io".
	/// </summary>
	public string internalname = "";

	/// <summary>
	/// I/O panel of the part: child 0 holds the widgets shown while running, child 1 those shown
	/// at any time. The glue moves them into the system's panel.
	/// </summary>
	public GameObject ios;

	public Color32 treeitemcolor = new Color32(255, 255, 255, 255);
	public Color32 treeitemtextcolor = new Color32(0, 0, 0, 255);

	[SerializeField]
	bool visible = true;

	/// <summary>
	/// Shown in the inspector as "Visible": switches the renderers of the part's own object.
	/// </summary>
	public bool visibility
	{
		get { return visible; }
		set
		{
			visible = value;
			foreach (Renderer r in GetComponents<Renderer>())
				r.enabled = value;
		}
	}

	Vector3 initialposition;
	Quaternion initialrotation;
	bool initialsaved;

	/// <summary>
	/// Called once a part is dropped in the device editor. A negative result refuses the part,
	/// with the reason in error.
	/// </summary>
	public int spawned(out string error)
	{
		error = "";
		if (_externspawned != null)
		{
			foreach (externspawned d in _externspawned.GetInvocationList())
			{
				int r = d(out error);
				if (r < 0) return r;
			}
		}
		error = "";
		return 0;
	}

	public void coldstart()
	{
		visibility = visible;
		if (_externcoldstart != null) _externcoldstart();
	}

	public void initialize()
	{
		if (_externinitialize != null) _externinitialize();
	}

	public void play()
	{
		if (_externplay != null) _externplay();
	}

	public void stop()
	{
		if (_externstop != null) _externstop();
	}

	public void refresh()
	{
		if (_externrefresh != null) _externrefresh();
	}

	/// <summary>
	/// The props of every script of the part, in subscription order.
	/// </summary>
	public props.prop[] getprops()
	{
		if (_externgetprops == null) return null;
		List<props.prop> l = new List<props.prop>();
		foreach (externgetprops d in _externgetprops.GetInvocationList())
		{
			props.prop[] p = d();
			if (p != null) l.AddRange(p);
		}
		return l.ToArray();
	}

	/// <summary>
	/// Keeps the part's local pose as the one it returns to after a run.
	/// </summary>
	public void saveinitial()
	{
		initialposition = transform.localPosition;
		initialrotation = transform.localRotation;
		initialsaved = true;
	}

	public void restore()
	{
		if (!initialsaved) return;
		transform.localPosition = initialposition;
		transform.localRotation = initialrotation;
		Rigidbody rb = GetComponent<Rigidbody>();
		if (rb)
		{
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
		}
	}
}
