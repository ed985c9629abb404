/*
 * Evaluates block inputs and prepares the block program for is_cycle. is_warmup, called on the
 * first running FixedUpdate, resets variables, precomputes literal numbers and dropdown option
 * indices, and resolves variable names. It also wires next links so loop bodies lead back to their
 * head and branch bodies rejoin. computevalue, computestrvalue and computebvalue resolve a slot
 * from its literal or from the reporter block plugged into it, recursing through operators and
 * running the first Python program for ids 0x20000000 to 0x2FFFFFFF. Update feeds typed characters
 * into inputstring, and FixedUpdate drives passes, honouring pause and single-step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using PythonSharp;
using PythonSharp.Functions;


public partial class interpretor :MonoBehaviour
{
    /// <summary>
    /// Both copy the current culture with only the decimal separator changed, '.' for the first and
    /// ',' for the second, so "3.5" and "3,5" both parse in isvaluestring; they are set in Start.
    /// </summary>
    public static CultureInfo customCulture = null;
    public static CultureInfo customCulture2 = null;

    /// <summary>
    /// Nonzero until is_cycle clears it; FixedUpdate runs is_warmup while it is set, and is_cycle
    /// skips its cycle-time measure on the first pass.
    /// </summary>
    private int first;
    /// <summary>
    /// Set by Update when Enter finishes the input line.
    /// </summary>
    public static bool ebi;
    public Text debugtxt;
    /// <summary>
    /// Tick count of the previous pass, written by is_cycle.
    /// </summary>
    private int lastpfc;
    public static string mirtopy;
    public static string mpfw;
    public static string mirtoc;
    public static int load1end;
    public static int load2end;

	/// <summary>
	/// Creates the block and variable lists only when absent, so a loaded program is kept;
	/// is_clearprog replaces both with empty lists.
	/// </summary>
	public void is_initprog()
	{
		if (myiS._iSis == null)
			myiS._iSis = new List<iscratch._iSi>();
		if (myiS._iVis == null)
			myiS._iVis = new List<iscratch._iVi>();
	}
	public void is_clearprog()
	{
		myiS._iSis = new List<iscratch._iSi>();
		myiS._iVis = new List<iscratch._iVi>();
	}

	/// <summary>
	/// Empties each block's precomputed literal numbers and option indices; the other per-slot
	/// lists are left as they are.
	/// </summary>
	private int is_clean(ref iscratch._iS piS)
	{
		int k;
		int n2 = piS._iSis.Count;
		for (k = 0; k < n2; k++)
		{
			iscratch._iSi titi = piS._iSis[k];
			titi.pcvalues = new List<double>();
			titi.pccvalues = new List<int>();
			piS._iSis[k] = titi;
		}
		return 0;
	}
	/// <summary>
	/// Builds the status text for block pos: the repeat count, the elapsed wait such as "1.50 s"
	/// (empty while the wait is idle), or the current value of the assigned variable. Other ids go
	/// to externdebuginfosevent, and with no handler the text stays empty.
	/// </summary>
	public string is_getdebuginfo(ref List<iscratch._iSi> iSis, ref List<iscratch._iVi> iVis, int pos)
	{
		string result = "";
		uint idblock = iSis[pos].id;
		if (idblock == 0x7000007) /*controlrepeat */
		{
			iscratch._iSi al = iSis[pos];
			result = al.extradata.ToString();
		}
		else if (idblock == 0x7000001) /*controlwait */
		{
			if (iSis[pos].stat == 0)
			{
				return "";
			}
			iscratch._iSi al = iSis[pos];
			result = (al.curtime.ToString("###0.00")) + " s";
		}
		else if (idblock == 0x10000000) /*data_setvariable */
		{
			if (iSis[pos].varindex[1] != -1)
			{
				if (iVis[iSis[pos].varindex[1]].isnum != 0)
				{
					iscratch._iVi cVi = iVis[iSis[pos].varindex[1]];
					result = cVi.value.ToString();
				}
				else
				{
					result = iVis[iSis[pos].varindex[1]].svalue;

				}
			}
		}
		else
		{
			if (externdebuginfosevent != null)
			{
				externdebuginfosevent(iSis[pos].id, ref iSis, (uint)pos, ref result);
			}
		}

		return result;
	}
	/// <summary>
	/// Returns a slot's text. With no block plugged in, the literal is returned as typed. With
	/// onlycheckifstr, as isvaluestring calls it, join replaces each numeric side with "0": join of
	/// 3 and 4 yields "00", which parses as a number, while join of "a" and 4 yields "a0", which
	/// counts as text. Ids with no case here give an empty string.
	/// </summary>
	public string computestrvalue(ref iscratch._iS piS, uint pos, uint posvalue, bool onlycheckifstr = false)
	{
		int bv = piS._iSis[(int)pos].valuesblock[(int)posvalue];

		if (bv == -1)
		{
			return piS._iSis[(int)pos].values[(int)posvalue];
		}
		else
		{
			string result = "";
			uint id = piS._iSis[(int)bv].id;
			// Same Python call as in is_cycle, but the script's reply is read from result, which
			// is preset to "0".
			if (id >= 0x20000000 && id < 0x30000000)
			{
				if (_pythonprogs.Count > 0)
				{
					uint ri = id - 0x20000000 - 1;
					IPY.prog = _pythonprogs[0];
					AdbFunction.gvarp["mode"] = ((uint)(1 + ri)).ToString();
					AdbFunction.gvarp["curtime"] = ((double)Environment.TickCount / 1000.0d).ToString();
					AdbFunction.gvarp["result"] = "0";
					int i, n = (int)piS._iSis[(int)bv].values.Count;
					double[] pp = new double[128];
					for (i = 0; i < n; i++)
					{
						if (piS._iSis[(int)bv].pccvalues[i] != -1)
							pp[i] = piS._iSis[(int)bv].pccvalues[i];
						else
							pp[i] = computevalue(ref piS, (uint)bv, (uint)i);
					}
					for (i = 0; i < n; i++)
					{
						string s = computestrvalue(ref piS, (uint)bv, (uint)i);
						if ((s != null) && (s != "") && (piS._iSis[(int)bv].pccvalues[i] == -1))
							AdbFunction.gvarp["arg" + (i + 1).ToString()] = s;
						else
							AdbFunction.gvarp["arg" + (i + 1).ToString()] = pp[i].ToString();
					}
					// When a beetle component is among the children, its four coder readings are
					// passed as integers.
					beetle m = gameObject.GetComponentInChildren<beetle>();
					if (m)
					{
						AdbFunction.gvarp["ednexcoder1"] = ((int)m.coder[0]).ToString();
						AdbFunction.gvarp["ednexcoder2"] = ((int)m.coder[1]).ToString();
						AdbFunction.gvarp["ednexcoder3"] = ((int)m.coder[2]).ToString();
						AdbFunction.gvarp["ednexcoder4"] = ((int)m.coder[3]).ToString();
					}
					if (IPY.pythonprepare2("strvalblock of " + piS._iSis[(int)bv].name) == 0)
					{
						while (true)
						{
							if (IPY.pythonstep() == 0)
								break;
						}
					}
					int iv;
					iv = 0;
					// The script asks for an encoder reset by writing a nonzero flag. The flag is
					// cleared after use so the reset happens only once. Without a beetle child the
					// flag is only cleared.
					if (AdbFunction.gvarp.ContainsKey("ednexresetcoder1"))
					{
						int.TryParse(AdbFunction.gvarp["ednexresetcoder1"], out iv);
						if (iv != 0)
						{
							if (m) m.coder[0] = 0.0d;
							AdbFunction.gvarp["ednexresetcoder1"] = "0";
						}
					}
					iv = 0;
					if (AdbFunction.gvarp.ContainsKey("ednexresetcoder2"))
					{
						int.TryParse(AdbFunction.gvarp["ednexresetcoder2"], out iv);
						if (iv != 0)
						{
							if (m) m.coder[1] = 0.0d;
							AdbFunction.gvarp["ednexresetcoder2"] = "0";
						}
					}
					iv = 0;
					if (AdbFunction.gvarp.ContainsKey("ednexresetcoder3"))
					{
						int.TryParse(AdbFunction.gvarp["ednexresetcoder3"], out iv);
						if (iv != 0)
						{
							if (m) m.coder[2] = 0.0d;
							AdbFunction.gvarp["ednexresetcoder3"] = "0";
						}
					}
					iv = 0;
					if (AdbFunction.gvarp.ContainsKey("ednexresetcoder4"))
					{
						int.TryParse(AdbFunction.gvarp["ednexresetcoder4"], out iv);
						if (iv != 0)
						{
							if (m) m.coder[3] = 0.0d;
							AdbFunction.gvarp["ednexresetcoder4"] = "0";
						}
					}
					return (AdbFunction.gvarp["result"]).ToString();
				}
				return result;
			}
			if ((id > 0x10000000) && (id < 0x20000000))
			{
				// Ids just above 0x10000000 address variables: 0x10000001 is the first entry of
				// _iVis and 0x10000003 the third. A numeric variable is returned as its number in
				// text form.
				if (piS._iVis[(int)id - 0x10000000 - 1].isnum != 0)
				{
					iscratch._iVi cVi = piS._iVis[(int)id - 0x10000000 - 1];
					return cVi.value.ToString();
				}
				else
					return piS._iVis[(int)id - 0x10000000 - 1].svalue;
			}
			switch (id)
			{
				case 0x8000002: /*operatorjoin */
					{
						if (onlycheckifstr)
						{
							if (isvaluestring(ref piS, (uint)bv, 0))
								result = computestrvalue(ref piS, (uint)bv, 0, true);
							else
								result = "0";
							if (isvaluestring(ref piS, (uint)bv, 2))
								result += computestrvalue(ref piS, (uint)bv, 2, true);
							else
								result += "0";
							return result;
						}
						else
						{
							result = computestrvalue(ref piS, (uint)bv, 0, false);
							result += computestrvalue(ref piS, (uint)bv, 2, false);
							return result;
						}
					}
				// Removes the matched message from the queue unless a caller has set donterasemsg.
				case 0x0FFF0022: /*webGetMsg */
					{
						result = (getmsgin(computestrvalue(ref piS, (uint)bv, 1)));
						return result;
					}
				default:
					break;
			}
		}
		return "";
	}

	/// <summary>
	/// Properties 0 to 2 are the position divided by 10, so x = 25 gives 2.5; properties 3 to 5 are
	/// Euler angles in degrees from 0 to 360. Any other index gives 0.
	/// </summary>
	private double getobjectsproperty(int prop)
	{
		double result = 0.0;
		switch (prop)
		{
			case 0:
				result = gameObject.transform.position.x / 10.0f;
				break;
			case 1:
				result = gameObject.transform.position.y / 10.0f;
				break;
			case 2:
				result = gameObject.transform.position.z / 10.0f;
				break;
			case 3:
				result = gameObject.transform.rotation.eulerAngles.x;
				break;
			case 4:
				result = gameObject.transform.rotation.eulerAngles.y;
				break;
			case 5:
				result = gameObject.transform.rotation.eulerAngles.z;
				break;
		}
		return result;
	}

	/// <summary>
	/// Decides whether a slot holds text rather than a number, and empty text counts as a number.
	/// The text is tried with '.' and then ',' as the decimal separator, so "3,5" and "-2.25" are
	/// numbers and "abc" is text. When the block has no literal at posvalue, any nonempty text
	/// counts as text. donterasemsg is raised during the probe and restored on every return.
	/// </summary>
	public bool isvaluestring(ref iscratch._iS piS, uint pos, uint posvalue)
	{
		bool savem = donterasemsg;

		donterasemsg = true;
		string s = computestrvalue(ref piS, pos, posvalue, true);
		if (s == "")
		{
			donterasemsg = savem;
			return false;
		}

		double v = 0.0;
		if (piS._iSis[(int)pos].values.Count > posvalue)
		{
			if (double.TryParse(s, NumberStyles.Float, customCulture, out v) || double.TryParse(s, NumberStyles.Float, customCulture2, out v))
			{
				donterasemsg = savem;
				return false;
			}
		}
		donterasemsg = savem;
		return true;
	}

	/// <summary>
	/// Returns a slot's number. A slot with no block uses the literal parsed at warm-up, which is 0
	/// for text. A boolean reporter (type 4) gives 1 or 0. A Python reply that does not parse gives
	/// 0. Variable reporters return the numeric field even when the variable holds text.
	/// </summary>
	public double computevalue(ref iscratch._iS piS, uint pos, uint posvalue)
	{
		int bv = piS._iSis[(int)pos].valuesblock[(int)posvalue];
		if (bv == -1)
		{
			return piS._iSis[(int)pos].pcvalues[(int)posvalue];
		}
		if (piS._iSis[(int)bv].type == 4)
		{
			return computebvalue(ref piS, pos, posvalue);
		}

		double result = 0.0;
		uint id = piS._iSis[(int)bv].id;
		if (id >=0x20000000 && id < 0x30000000)
		{
			if (_pythonprogs.Count > 0)
			{
				uint ri = id - 0x20000000 - 1;
				IPY.prog = _pythonprogs[0];
				AdbFunction.gvarp["mode"] = ((uint)(1 + ri)).ToString();
				AdbFunction.gvarp["curtime"] = ((double)Environment.TickCount / 1000.0d).ToString();
				AdbFunction.gvarp["result"] = "0";
				int i, n = (int)piS._iSis[(int)bv].values.Count;
				double[] pp = new double[128];
				for (i = 0; i < n; i++)
				{
					if (piS._iSis[(int)bv].pccvalues[i] != -1)
						pp[i] = piS._iSis[(int)bv].pccvalues[i];
					else
						pp[i] = computevalue(ref piS, (uint)bv, (uint)i);
				}
				for (i = 0; i < n; i++)
				{
					string s = computestrvalue(ref piS, (uint)bv, (uint)i);
					if ((s != null) && (s != "") && (piS._iSis[(int)bv].pccvalues[i] == -1))
						AdbFunction.gvarp["arg" + (i + 1).ToString()] = s;
					else
						AdbFunction.gvarp["arg" + (i + 1).ToString()] = pp[i].ToString();
				}
				if (IPY.pythonprepare2("valblock of " + piS._iSis[(int)bv].name) == 0)
				{
					while (true)
					{
						if (IPY.pythonstep() == 0)
							break;
					}
				}
				double r = 0.0;
				Double.TryParse(AdbFunction.gvarp["result"], out r);
				return r;
			}
			return result;
		}
		if ((id > 0x10000000) && (id < 0x20000000))
		{
			return (piS._iVis[(int)id - 0x10000000 - 1]).value;
		}
		switch (id)
		{
			case 0x800000C: /*operatorrandom */
				{
					// Range is called on floats and the result truncated: bounds 1 and 10 may give
					// 7.8, which is returned as 7.
					result = ((int)((float)UnityEngine.Random.Range((float)computevalue(ref piS, (uint)bv, 1), (float)computevalue(ref piS, (uint)bv, 3))));
								break;
				}
			case 0x8000002: /*operatoradd */
				{
					result = (computevalue(ref piS, (uint)bv, 0) + computevalue(ref piS, (uint)bv, 2));
								break;
				}
			case 0x8000003: /*operatorsub */
				{
					result = (computevalue(ref piS, (uint)bv, 0) - computevalue(ref piS, (uint)bv, 2));
								break;
				}
			case 0x8000004: /*operatormultiply */
				{
					result = (computevalue(ref piS, (uint)bv, 0) * computevalue(ref piS, (uint)bv, 2));
								break;
				}
			case 0x8000005: /*operatordivide */
				{
					double c = computevalue(ref piS, (uint)bv, 2);
					// Division by zero yields 0 instead of infinity or NaN.
					if (c == 0.0d)
						result = 0.0;
					else
						result = (computevalue(ref piS, (uint)bv, 0) / c);
					break;
				}
			case 0x0FFF0004: /*sensing_of */
				{
					// The property index is the dropdown option chosen at warm-up; with no
					// matching option it is -1 and the result is 0.
					result = (getobjectsproperty(piS._iSis[(int)bv].pccvalues[1]));

					break;
				}
			case 0x0FFF0021: /*webGetNbMsg */
				{
					result = (getnbmsgin(computestrvalue(ref piS, (uint)bv, 1)));
					break;
				}
			case 0x0FFF0022: /*webGetMsg */
				{
					// Consumes a message and parses it; non-numeric text, including the no-message
					// marker, gives 0.
					string v= (getmsgin(computestrvalue(ref piS, (uint)bv, 1)));
					result = 0.0;
					double.TryParse(v,out result);
					break;
				}
			default:
				{
					// Reporters with no case here return 0 unless the handler writes into result.
					if (externvalueevent != null)
					{
						externvalueevent(piS._iSis[(int)bv].id, ref piS, ref result, (uint)bv, posvalue);
					}
					break;
				}
		}
		return result;
	}
	/// <summary>
	/// Returns 1 or 0 for a condition slot, and an empty slot is false. A Python reply of "0" or
	/// "False" is false; any other reply, such as "false" or "0.0", is true.
	/// </summary>
	int computebvalue(ref iscratch._iS piS, uint pos, uint posvalue)
	{
		int bv = piS._iSis[(int)pos].valuesblock[(int)posvalue];
		if (bv == -1)
		{
			return 0;
		}
		int result = 0;
		uint id = piS._iSis[(int)bv].id;
		if (id >= 0x20000000 && id < 0x30000000)
		{
			if (_pythonprogs.Count > 0)
			{
				uint ri = id - 0x20000000 - 1;
				IPY.prog = _pythonprogs[0];
				AdbFunction.gvarp["curtime"] = ((double)Environment.TickCount / 1000.0d).ToString();
				AdbFunction.gvarp["mode"] = ((uint)(1 + ri)).ToString();
				AdbFunction.gvarp["result"] = "0";
				int i, n = (int)piS._iSis[(int)bv].values.Count;
				double[] pp = new double[128];
				for (i = 0; i < n; i++)
				{
					if (piS._iSis[(int)bv].pccvalues[i] != -1)
						pp[i] = piS._iSis[(int)bv].pccvalues[i];
					else
						pp[i] = computevalue(ref piS, (uint)bv, (uint)i);
				}
				for (i = 0; i < n; i++)
				{
					string s = computestrvalue(ref piS, (uint)bv, (uint)i);
					if ((s != null) && (s != "") && (piS._iSis[(int)bv].pccvalues[i] == -1))
						AdbFunction.gvarp["arg" + (i + 1).ToString()] = s;
					else
						AdbFunction.gvarp["arg" + (i + 1).ToString()] = pp[i].ToString();
				}
				if (IPY.pythonprepare2("bvalblock of " + piS._iSis[(int)bv].name) == 0)
				{
					while (true)
					{
						if (IPY.pythonstep() == 0)
							break;
					}
				}
				if ((AdbFunction.gvarp["result"] == "0") || (AdbFunction.gvarp["result"] == "False"))
					return 0;
				return 1;
			}
			return result;
		}
		switch (id)
		{
			case 0x8000006: /*operatorless */
				{
					double a = computevalue(ref piS, (uint)bv, 0);
					double b = computevalue(ref piS, (uint)bv, 2);
					result = a < b ? 1 : 0;
					break;
				}
			case 0x8000007: /*operatorequals */
				{
					// Compared as strings when either side is text, exactly, so "abc" against
					// "ABC" gives 0. Otherwise the numbers must be exactly equal, so 1 and "1.0"
					// match.
					if (isvaluestring(ref piS, (uint)bv, 0) || isvaluestring(ref piS, (uint)bv, 2))
					{
						string a, b;
						a = computestrvalue(ref piS, (uint)bv, 0);
						b = computestrvalue(ref piS, (uint)bv, 2);
						if (a != b)
							return 0;
						return 1;
					}
					double a2 = computevalue(ref piS, (uint)bv, 0);
					double b2 = computevalue(ref piS, (uint)bv, 2);
					result = a2 == b2 ? 1 : 0;
					break;
				}
			case 0x8000008: /*operatorgreater */
				{
					double a = computevalue(ref piS, (uint)bv, 0);
					double b = computevalue(ref piS, (uint)bv, 2);
					result = a > b ? 1 : 0;
					break;
				}
			case 0x8000009: /*operatorand */
				{
					// Both sides are evaluated before combining, so a Python or message-reading
					// reporter on the right runs even when the left already decides the result.
					double a = computebvalue(ref piS, (uint)bv, 0);
					double b = computebvalue(ref piS, (uint)bv, 2);
					result = (a == 0.0d || b == 0.0d) ? 0 : 1;
					break;
				}
			case 0x800000A: /*operatoror */
				{
					double a = computebvalue(ref piS, (uint)bv, 0);
					double b = computebvalue(ref piS, (uint)bv, 2);
					result = (a == 0.0d && b == 0.0d) ? 0 : 1;
					break;
				}
			case 0x800000B: /*operatornot */
				{
					result = computebvalue(ref piS, (uint)bv, 1) != 0.0d ? 0 : 1;
					break;
				}
			default:
				{
					if (externbvalueevent != null)
					{
						bool r = false;
						externbvalueevent(piS._iSis[(int)bv].id, ref piS, ref r, (uint)bv, posvalue);
						result = r == true ? 1 : 0;
					}
					break;
				}
		}
		return result;
	}
	/// <summary>
	/// Assigns only on change; the effect equals a plain assignment.
	/// </summary>
	public void setstat(ref Int32 stat, Int32 newstat)
	{
		if (stat != newstat)
		{
			stat = newstat;
		}
	}

	private int isnum(string s)
	{
		for (int k = 0; k < s.Length; k++)
		{
			if ("0123456789.-".IndexOf(s[k]) < 0)
				return 0;
		}
		return 1;
	}

	/// <summary>
	/// Splits on sep and drops empty pieces, so "a;;b;" gives a and b. Option indices computed from
	/// this list therefore skip empty entries.
	/// </summary>
	public static List<string> parse(string str, char sep)
	{
		List<string> result = new List<string>();
		string cur = "";
		int n = str.Length;
		for (int k = 0; k <= n; k++)
		{
			if ((k == n) || (str[k] == sep))
			{
				if (cur.Length > 0)
					result.Add(cur);
				cur = "";
			}
			else
			{
				cur += str[k].ToString();
			}
		}
		return result;
	}

	/// <summary>
	/// Turns the first comma into a dot before parsing with the '.' culture: "3,5" becomes 3.5 and
	/// ",5" becomes 0.5. Input that does not parse gives 0.
	/// </summary>
	private double todouble(string s)
	{
		double result = 0.0;
		int t = s.IndexOf(',');
		if (t >= 0)
		{
			string s2 = "";
			if (t > 0)
				s2 = s.Substring(0, t);
			s2 += ".";
			if (t < s.Length - 1)
				s2 += s.Substring(t + 1);
			s = s2;
		}
		double.TryParse(s, NumberStyles.Float, customCulture, out result);
		return result;
	}

	/// <summary>
	/// Prepares the program before the first pass. The steps run in this order because later ones
	/// read links set by earlier ones.
	/// </summary>
	private int is_warmup(ref iscratch._iS piS)
	{
		if (IPY && (IPY.machine != null))
		{
			IPY.machine = null;
		}
		// Filled below with the scratchblockname of each scratchinterface child, appended again
		// for every slot of every Python block; only entry 0 is read.
		_pythonprogs = new List<string>();
		piS.cycletime = 0.0;
		piS.cycles = 0;
		int k;
		int n = piS._iVis.Count;
		for (k = 0; k < n; k++)
		{
			iscratch._iVi cVi = piS._iVis[k];
			cVi.value = 0.0;
			cVi.isnum = 1;
			cVi.svalue = "";
			piS._iVis[k] = cVi;
		}
		n = piS._iSis.Count;
		for (k = 0; k < n; k++)
		{
			int i, nv = piS._iSis[k].values.Count;
			for (i = 0; i < nv; i++)
			{
				piS._iSis[k].varindex.Add(-1);
				if (piS._iSis[k].id >= 0x20000000 && piS._iSis[k].id < 0x30000000)
				{
					scratchinterface[] sis = gameObject.GetComponentsInChildren<scratchinterface>();
					for (int l = 0; l < sis.Length; l++)
					{
						if (sis[l].scratchblockname.Length > 0)
							_pythonprogs.Add(sis[l].scratchblockname);
					}
				}
				// For a setvariable block, the name in slot 1 is matched case-insensitively
				// against the variables, and the index found is written into the current slot of
				// varindex; is_cycle reads varindex[1].
				if ((piS._iSis[k].id == 0x10000000) && (piS._iSis[k].values.Count > 1))
				{
					string nomvar = piS._iSis[k].values[1];
					int o, nb = piS._iVis.Count;
					for (o = 0; o < nb; o++)
					{
						if (String.Compare(nomvar, piS._iVis[o].name, StringComparison.OrdinalIgnoreCase) == 0)
						{
							piS._iSis[k].varindex[i] = o;
							break;
						}
					}
				}
				// Numeric literals are parsed once here into pcvalues and other text gets 0;
				// pccvalues starts at -1, meaning no option.
				if (isnum(piS._iSis[k].values[i]) != 0)
				{
					piS._iSis[k].isnum.Add(1);
					piS._iSis[k].pcvalues.Add(todouble(piS._iSis[k].values[i]));
				}
				else
				{
					piS._iSis[k].isnum.Add(0);
					piS._iSis[k].pcvalues.Add(0.0);
				}
				piS._iSis[k].pccvalues.Add(-1);
			}
			// The block name is split into units. Each unit with an option list is matched against
			// the value at the same position, and pccvalues takes the option's index, with the
			// last match winning. Example: options "left;right" with value "RIGHT" give 1.
			List<iscratch._iSu> units = new List<iscratch._iSu>();
			iscratch.iS_parseblockname(piS._iSis[k].name, ref units);
			int u, nu = units.Count;
			for (u = 0; u < nu; u++)
			{
				if (units[u].options.Length > 0)
				{
					List<string> options = parse(units[u].options, ';');
					int q, nq = options.Count;
					for (q = 0; q < nq; q++)
					{
						if (String.Compare(options[q], piS._iSis[k].values[u], StringComparison.OrdinalIgnoreCase) == 0)
							piS._iSis[k].pccvalues[u] = q;
					}
				}
			}
		}
		// All blocks start idle with next copied from after; flag-clicked hats of type 1 then
		// start ready, so they run on the first pass.
		for (k = 0; k < n; k++)
		{
			iscratch._iSi ciSi = piS._iSis[k];
			ciSi.lastdebuginfos = "";
			ciSi.next = -1;
			setstat(ref ciSi.stat, 0);
			piS._iSis[k] = ciSi;
		}
		for (k = 0; k < n; k++)
		{
			iscratch._iSi ciSi = piS._iSis[k];
			ciSi.next = ciSi.after;
			piS._iSis[k] = ciSi;
		}
		for (k = 0; k < n; k++)
		{
			if ((piS._iSis[k].type == 1) && (piS._iSis[k].id == 0x6000001))
			{
				iscratch._iSi ciSi = piS._iSis[k];
				setstat(ref ciSi.stat, 2);
				piS._iSis[k] = ciSi;
			}
		}
		// For type 7 and 8 loop blocks, the last block of the after2 body is pointed back at the
		// loop block, so the body repeats through its head. Type 7 jumps straight into its body
		// once warm-up ends, while type 8 keeps after as its way out.
		for (k = 0; k < n; k++)
		{
			int type = piS._iSis[k].type;
			if (type == 7)
			{
				iscratch._iSi ciSi = piS._iSis[k];
				int b = ciSi.after2;
				if (b == -1)
				{
					// The final pass sets next to after2, so a type 7 with no body ends with next
					// at -1.
					ciSi.next = k;
				}
				else
				{
					ciSi.next = b;
					int last;
					do
					{
						last = b;
						b = piS._iSis[b].after;
					} while (b != -1);
					iscratch._iSi liSi = piS._iSis[last];
					liSi.next = k;
					piS._iSis[last] = liSi;
					piS._iSis[k] = ciSi;
				}
			}
			else if (type == 8)
			{
				iscratch._iSi ciSi = piS._iSis[k];
				int b = ciSi.after2;
				if (b == -1)
				{
					ciSi.next = k;
				}
				else
				{
					int last;
					do
					{
						last = b;
						b = piS._iSis[b].after;
					} while (b != -1);
					iscratch._iSi liSi = piS._iSis[last];
					liSi.next = k;
					piS._iSis[last] = liSi;
				}
				ciSi.extradata = 0;
				piS._iSis[k] = ciSi;
			}
		}
		// Branch blocks of type 5 and 6 point each body's last block at their own next. A branch
		// that sits at the end of another body only gets a next once the outer block has been
		// processed. Passes therefore repeat while any branch with a body still has next -1, up to
		// 100 passes; such a branch at the very end of a script keeps -1 and uses all 100.
		int changes = 0;
		int iterations = 0;
		do
		{
			changes = 0;
			for (k = 0; k < n; k++)
			{
				int type = piS._iSis[k].type;
				if (type == 5)
				{
					if (piS._iSis[k].after2 == -1)
						continue;
					int b = piS._iSis[k].after2;
					int last;
					do
					{
						last = b;
						b = piS._iSis[b].after;
					} while (b != -1);
					iscratch._iSi liSi = piS._iSis[last];
					if (piS._iSis[k].next == -1)
						changes++;
					liSi.next = piS._iSis[k].next;
					piS._iSis[last] = liSi;
				}
				else if (type == 6)
				{
					if (piS._iSis[k].after2 != -1)
					{
						int b = piS._iSis[k].after2;
						int last;
						do
						{
							last = b;
							b = piS._iSis[b].after;
						} while (b != -1);
						iscratch._iSi liSi = piS._iSis[last];
						if (piS._iSis[k].next == -1)
							changes++;
						liSi.next = piS._iSis[k].next;
						piS._iSis[last] = liSi;
					}
					if (piS._iSis[k].after3 != -1)
					{
						int b = piS._iSis[k].after3;
						int last;
						do
						{
							last = b;
							b = piS._iSis[b].after;
						} while (b != -1);
						iscratch._iSi liSi = piS._iSis[last];
						if (piS._iSis[k].next == -1)
							changes++;
						liSi.next = piS._iSis[k].next;
						piS._iSis[last] = liSi;
					}
				}
			}
			if (changes <= 0)
				break;
			iterations++;
		} while (iterations < 100);
		for (k = 0; k < n; k++)
		{
			if (piS._iSis[k].type == 7)
			{
				iscratch._iSi ciSi = piS._iSis[k];
				ciSi.next = piS._iSis[k].after2;
				piS._iSis[k] = ciSi;
			}
		}
		return 0;
	}

	/// <summary>
	/// Builds the two parsing cultures and sets first so the next running tick warms the program
	/// up.
	/// </summary>
	void Start()
	{
		customCulture = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
		customCulture.NumberFormat.NumberDecimalSeparator = ".";
		customCulture2 = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
		customCulture2.NumberFormat.NumberDecimalSeparator = ",";
		is_initprog();
		first = 1;
	}
	public static List<string> declaredvars = new List<string>();
	/// <summary>
	/// While inputstring is not null, typed characters edit it and echo to the editor and
	/// miniconsole with a trailing "_" as cursor. Backspace (8) removes one character. Enter (13)
	/// ends the line, sets ebi and ignores the rest of this frame's input.
	/// </summary>
	void Update()
	{
		if (inputstring != null)
		{
			int n = Input.inputString.Length;
			for (int k = 0; k < n; k++)
			{
				char yu = Input.inputString[k];
				if (yu == 8)
				{
					if (inputstring.Length > 0)
					{
						inputstring = inputstring.Substring(0, inputstring.Length - 1);
						iseditor.changelastline(inputstring + "_");
						msystem me = GetComponent<msystem>();
						if (me)
						{
							me.changelastlineminiconsole(inputstring + "_");
						}
					}
				}
				else
				{
					if (yu == 13)
					{
						ebi = true;
						iseditor.changelastline(inputstring);
						iseditor.cout("\n");
						msystem me = GetComponent<msystem>();
						if (me)
						{
							me.changelastlineminiconsole(inputstring);
							me.printminiconsole("\n");
						}
						k = n;
					}
					else
					{
						inputstring += Input.inputString[k].ToString();
						iseditor.changelastline(inputstring + "_");
						msystem me = GetComponent<msystem>();
						if (me)
						{
							me.changelastlineminiconsole(inputstring + "_");
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Runs one pass per physics tick while runing is set: continuously when not paused, or once
	/// per step request, since step is cleared after the pass.
	/// </summary>
	void FixedUpdate()
	{
		if (myiS.runing != 0)
		{
			if ((myiS.pause == 0) || (myiS.step != 0))
			{
				if (first != 0)
					is_warmup(ref myiS);
				is_cycle(ref myiS, ref first, ref lastpfc);
				myiS.step = 0;
			}
		}
	}


}
