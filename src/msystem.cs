using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Root component of a system (a robot or a prop that can be programmed): its names, the player's
/// rights on it, its mini console and I/O panel, its message queue, and the events through which
/// the glue and device scripts take part in the run, the reset and the network frames.
/// </summary>
public class msystem : MonoBehaviour
{
	public delegate void is_externwarmup();
	public delegate void is_externterminate();
	public delegate void is_externreset();
	public delegate void is_externrestore();
	public delegate void is_externsaveinitial();
	public delegate void is_externprogmodechanged(bool running);
	public delegate void is_externclone(msystem m);
	public delegate bool is_externload(ref byte[] buff, ref int pos);
	public delegate bool is_externsave(ref byte[] buff);
	public delegate void ip_getscratchblocksandcats(ref string cats, ref string blks);
	public delegate int is_getnetworkpacketlen(bool forsending);
	public delegate byte[] is_getnetworkpacket();
	public delegate void is_receivenetworkpacket(byte[] packet);
	public delegate byte[] is_externalexchange(byte[] datain);

	public is_externwarmup externwarmupeevent;
	public is_externterminate externterminateevent;
	public is_externreset externreset;
	public is_externrestore externrestore;
	public is_externsaveinitial externsaveinitial;
	public is_externprogmodechanged externprogmodechanged;
	public is_externclone externclone;
	public is_externload externload;
	public is_externsave externsave;
	public ip_getscratchblocksandcats getscratchblockandcats;
	public is_getnetworkpacketlen getnetworkpacketlen;
	public is_getnetworkpacket getnetworkpacket;
	public is_receivenetworkpacket receivenetworkpacket;
	public is_externalexchange externalexchange;

	/// <summary>
	/// The device name the system was loaded from; displayname is the name shown and used to
	/// address messages, "name#n" for the n-th system of that device.
	/// </summary>
	public string internalname = "";
	public string displayname = "";

	/// <summary>
	/// Scenes loaded in global mode mark their systems global, and global systems skip the
	/// licence's name check. Off unless the scene says so.
	/// </summary>
	public bool isglobal;

	// What the player may do with this system in play mode.
	public bool playercanselect = true;
	public bool playercanmove = true;
	public bool playercanattachcamera = true;
	public bool playercanusescratch = true;
	public bool playercanusepython = true;
	public bool cansetscale = true;

	/// <summary>
	/// -1 for a system driven by this machine's keyboard; otherwise the multi-user guest slot
	/// whose keys it reads.
	/// </summary>
	public int remotenum = -1;

	/// <summary>
	/// Lowest height of the root when the system is placed; 0 means the floor at y = 0.
	/// </summary>
	public float miny;

	/// <summary>
	/// Set when the system is loaded while the whole scene runs, so it starts running too.
	/// </summary>
	public bool pleaserun;

	/// <summary>
	/// True between warmup and terminate.
	/// </summary>
	public bool isruning;

	/// <summary>
	/// I/O panel (child 0 "when running", child 1 "anytime"); monitoredios is set while the panel
	/// is shown, so the scripts keep it up to date only then.
	/// </summary>
	public GameObject ios;
	public bool monitoredios;

	/// <summary>
	/// Messages received from other systems, with their senders' display names at the same index.
	/// </summary>
	public List<string> msgdatas = new List<string>();
	public List<string> msgfrom = new List<string>();

	public GameObject miniconsole;
	public TMP_InputField console;
	public string miniconsoletext = "";

	/// <summary>
	/// The mini console keeps this many lines, dropping the oldest ones.
	/// </summary>
	public static int maxminiconsolelines = 4;

	Vector3 initialposition;
	Quaternion initialrotation;
	bool initialsaved;

	string blockdef;

	/* mini console */

	public void openminiconsole()
	{
		if (miniconsole) miniconsole.SetActive(true);
	}

	public void closeminisconsole()
	{
		if (miniconsole) miniconsole.SetActive(false);
	}

	public void printminiconsole(string s)
	{
		miniconsoletext += s;
		string[] lines = miniconsoletext.Split('\n');
		if (lines.Length > maxminiconsolelines)
			miniconsoletext = string.Join("\n", lines, lines.Length - maxminiconsolelines, maxminiconsolelines);
		showminiconsole();
	}

	/// <summary>
	/// Replaces the last line, as typed input is echoed with its cursor.
	/// </summary>
	public void changelastlineminiconsole(string s)
	{
		int f = miniconsoletext.LastIndexOf('\n');
		miniconsoletext = (f >= 0 ? miniconsoletext.Substring(0, f + 1) : "") + s;
		showminiconsole();
	}

	public void clearminiconsole()
	{
		miniconsoletext = "";
		showminiconsole();
	}

	void showminiconsole()
	{
		if (console) console.text = miniconsoletext;
	}

	/* run */

	public void warmup()
	{
		isruning = true;
		if (externwarmupeevent != null) externwarmupeevent();
	}

	public void terminate()
	{
		isruning = false;
		if (externterminateevent != null) externterminateevent();
	}

	public void reset()
	{
		if (externreset != null) externreset();
	}

	public void progmondechange(bool running)
	{
		if (externprogmodechanged != null) externprogmodechanged(running);
	}

	/// <summary>
	/// Takes the current pose as the one the system returns to when the run stops, and lets the
	/// scripts save their parts.
	/// </summary>
	public void saveinitial()
	{
		initialposition = transform.position;
		initialrotation = transform.rotation;
		initialsaved = true;
		if (externsaveinitial != null) externsaveinitial();
	}

	public void restore()
	{
		if (initialsaved)
		{
			transform.position = initialposition;
			transform.rotation = initialrotation;
			Rigidbody rb = GetComponent<Rigidbody>();
			if (rb)
			{
				rb.velocity = Vector3.zero;
				rb.angularVelocity = Vector3.zero;
			}
		}
		if (externrestore != null) externrestore();
	}

	/// <summary>
	/// Tells the scripts of this system that it was copied from m.
	/// </summary>
	public void clone(msystem m)
	{
		if (externclone != null) externclone(m);
	}

	/// <summary>
	/// Each script appends its state to buff; false if one of them failed.
	/// </summary>
	public bool save(ref byte[] buff)
	{
		bool ok = true;
		if (externsave != null)
			foreach (is_externsave d in externsave.GetInvocationList())
				if (!d(ref buff)) ok = false;
		return ok;
	}

	/// <summary>
	/// Each script reads back its state from buff at pos, in the order save wrote them.
	/// </summary>
	public bool load(ref byte[] buff, ref int pos)
	{
		bool ok = true;
		if (externload != null)
			foreach (is_externload d in externload.GetInvocationList())
				if (!d(ref buff, ref pos)) ok = false;
		return ok;
	}

	/* blocks */

	/// <summary>
	/// Asks every script for its block categories and blocks; each answer starts empty and the
	/// non-empty ones are joined by CRLF.
	/// </summary>
	public void getscratchblocksandcats(ref string cats, ref string blks)
	{
		cats = "";
		blks = "";
		if (getscratchblockandcats == null) return;
		foreach (ip_getscratchblocksandcats d in getscratchblockandcats.GetInvocationList())
		{
			string c = "";
			string b = "";
			d(ref c, ref b);
			if (!string.IsNullOrEmpty(c)) cats = cats.Length > 0 ? cats + "\r\n" + c : c;
			if (!string.IsNullOrEmpty(b)) blks = blks.Length > 0 ? blks + "\r\n" + b : b;
		}
	}

	/// <summary>
	/// The system's own palette categories. The blocks found by the same call are kept for
	/// getblockdef, which the palette asks for next.
	/// </summary>
	public string getpaldef()
	{
		string cats = "";
		string blks = "";
		getscratchblocksandcats(ref cats, ref blks);
		blockdef = blks;
		return cats;
	}

	public string getblockdef()
	{
		if (blockdef == null) getpaldef();
		return blockdef;
	}

	/// <summary>
	/// Fills the "$syslist$" option lists of the message blocks with the display names of the
	/// systems in the scene, separated by ';' (a '#', which ends a block field, as "$SHARP$").
	/// </summary>
	public static string replacesyslist(string blocks)
	{
		if (blocks == null || blocks.IndexOf("$syslist$") < 0) return blocks;
		List<string> names = new List<string>();
		foreach (msystem m in FindObjectsOfType<msystem>())
		{
			if (!string.IsNullOrEmpty(m.displayname) && !names.Contains(m.displayname))
				names.Add(m.displayname);
		}
		names.Sort(StringComparer.Ordinal);
		return blocks.Replace("$syslist$", string.Join(";", names).Replace("#", "$SHARP$"));
	}

	/* network */

	// With one script the packet is that script's own. With several, the packets follow each
	// other in the order the scripts subscribed to getnetworkpacket; each one starts with its own
	// total length, and a script with nothing to send writes a single 0 int.

	public int _getnetworkpacketlen(bool forsending)
	{
		if (single()) return getnetworkpacketlen(forsending);
		Delegate[] lens = getnetworkpacketlen != null ? getnetworkpacketlen.GetInvocationList() : new Delegate[0];
		int total = 0;
		bool any = false;
		foreach (Delegate p in packets())
		{
			int n = packetlen(p, lens, forsending);
			if (n > 0) any = true;
			total += n > 0 ? n : 4;
		}
		return any ? total : 0;
	}

	public byte[] _getnetworkpacket()
	{
		if (single()) return getnetworkpacket();
		Delegate[] lens = getnetworkpacketlen != null ? getnetworkpacketlen.GetInvocationList() : new Delegate[0];
		List<byte> b = new List<byte>();
		bool any = false;
		foreach (Delegate p in packets())
		{
			if (packetlen(p, lens, true) > 0)
			{
				byte[] one = ((is_getnetworkpacket)p)();
				if (one != null && one.Length > 0)
				{
					any = true;
					b.AddRange(one);
					continue;
				}
			}
			b.AddRange(BitConverter.GetBytes(0));
		}
		return any ? b.ToArray() : new byte[0];
	}

	public void _receivenetworkpacket(byte[] packet)
	{
		if (receivenetworkpacket == null) return;
		if (single())
		{
			receivenetworkpacket(packet);
			return;
		}
		Delegate[] rs = receivenetworkpacket.GetInvocationList();
		int pos = 0;
		foreach (Delegate p in packets())
		{
			if (pos + 4 > packet.Length) break;
			int n = BitConverter.ToInt32(packet, pos);
			if (n <= 0)
			{
				pos += 4;
				continue;
			}
			if (n > packet.Length - pos) break;
			byte[] one = new byte[n];
			Array.Copy(packet, pos, one, 0, n);
			pos += n;
			Delegate r = sametarget(p, rs);
			if (r != null) ((is_receivenetworkpacket)r)(one);
		}
	}

	public byte[] _externalexchange(byte[] datain)
	{
		List<byte> b = new List<byte>();
		if (externalexchange != null)
			foreach (is_externalexchange d in externalexchange.GetInvocationList())
			{
				byte[] one = d(datain);
				if (one != null) b.AddRange(one);
			}
		return b.ToArray();
	}

	bool single()
	{
		return getnetworkpacket != null && getnetworkpacketlen != null
			&& getnetworkpacket.GetInvocationList().Length == 1 && getnetworkpacketlen.GetInvocationList().Length == 1;
	}

	Delegate[] packets()
	{
		return getnetworkpacket != null ? getnetworkpacket.GetInvocationList() : new Delegate[0];
	}

	/// <summary>
	/// The length announced by the script that owns packet p; a script with no length handler
	/// sends nothing.
	/// </summary>
	static int packetlen(Delegate p, Delegate[] lens, bool forsending)
	{
		Delegate l = sametarget(p, lens);
		if (l == null) return 0;
		return ((is_getnetworkpacketlen)l)(forsending);
	}

	static Delegate sametarget(Delegate d, Delegate[] list)
	{
		foreach (Delegate o in list)
			if (ReferenceEquals(o.Target, d.Target)) return o;
		return null;
	}
}
