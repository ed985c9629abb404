using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PythonSharp;


public partial class interpretor : MonoBehaviour
{
	/// <summary>
	/// Returns true only when hasprogram succeeds and runing is exactly 1, so any other value of
	/// runing, not just 0, counts as stopped.
	/// </summary>
	public bool isrunning()
	{
		if (hasprogram() == false)
			return false;
		if (myiS.runing != 1)
			return false;
		return true;
	}
	/// <summary>
	/// A null block list and an empty one are treated the same way, both giving false.
	/// </summary>
	public bool hasprogram()
	{
		if (myiS._iSis == null)
			return false;
		if (myiS._iSis.Count == 0)
			return false;
		return true;        
	}

	/// <summary>
	/// The option language is fixed once per program. is_clean and first=1 force a full warmup on
	/// the next physics tick.
	/// </summary>
	public void run()
	{
		// The flag is set only after iS_fixoptions returns, so if that call throws, the flag stays
		// 0 and the fix is tried again on the next run.
		if (myiS.optionlangfixed == 0)
		{
			iseditor.iS_fixoptions(ref myiS, gameObject);
			myiS.optionlangfixed = 1;

		}
		talsaromain.pleaserefreshpanelobject = 10;
		// Cleaning and then setting first to 1 happen before runing is raised, so a runtime step
		// that checks runing never sees a half-reset program.
		is_clean(ref myiS);
		first = 1;
		myiS.runing = 1;
		// The msystem component is optional; when present it is told of the change, with true here
		// and false in stop.
		msystem TTO = gameObject.GetComponent<msystem>();
		if (TTO)
		{
			TTO.progmondechange(true);
		}

	}
	/// <summary>
	/// Notifies msystem before clearing runing, the reverse of run, which raises runing last;
	/// nothing here resets program state, since run calls is_clean for that.
	/// </summary>
	public void stop()
	{
		talsaromain.pleaserefreshpanelobject = 10;
		msystem TTO = gameObject.GetComponent<msystem>();
		if (TTO)
		{
			TTO.progmondechange(false);
		}
		myiS.runing = 0;
	}

	/// <summary>
	/// Range on a float excludes the top index after the cast, so 'z' never appears in the result.
	/// </summary>
	string randomstring()
	{
		string chaine = "0123456789abcdefghijklmnopqrstuvwxyz";
		// The id is built one character per pass, giving exactly 16 characters drawn independently
		// of each other and of earlier calls.
		string result = "";
		int k;
		for (k = 0; k < 16; k++)
		{
			result += chaine[((int)UnityEngine.Random.Range(0.0f, (float)(chaine.Length - 1)))];
		}
		return result;
	}
	/// <summary>
	/// Maps internal ids to block-editor opcodes. Unknown ids give an empty opcode.
	/// </summary>
	string opcode(uint id)
	{
		// Some ids share an opcode: both LED ids give the same show-LED opcode, and both
		// line-follower ids give the same event opcode, so getfields tells each pair apart with
		// different field values.
		string result = "";
		switch (id)
		{
			case 0x10000000:
				result = "data_setvariableto";
				break;
			case 0x7000007:
				result = "control_repeat";
				break;
			case 0x7000006:
				result = "control_repeat_until";
				break;
			case 0x7000005:
				result = "control_wait_until";
				break;
			case 0x7000001:
				result = "control_wait";
				break;
			case 0x800000C:
				result = "operator_random";
				break;
			case 0x7000003:
				result = "control_if";
				break;
			case 0x7000004:
				result = "control_if_else";
				break;
			case 0x7000002:
				result = "control_forever";
				break;
			case 0x8000002:
				result = "operator_add";
				break;
			case 0x8000003:
				result = "operator_subtract";
				break;
			case 0x8000004:
				result = "operator_multiply";
				break;
			case 0x8000005:
				result = "operator_divide";
				break;
			case 0x800000B:
				result = "operator_not";
				break;
			case 0x8000006:
				result = "operator_lt";
				break;
			case 0x8000007:
				result = "operator_equals";
				break;
			case 0x8000008:
				result = "operator_gt";
				break;
			case 0x8000009:
				result = "operator_and";
				break;
			case 0x800000A:
				result = "operator_or";
				break;
			case 0xE000000: /* detectUltrasonic */
				result = "mcore.mcore_detect_external_ultrasonic";
				break;

			case 0xE000009: /* showledat */
				result = "mcore.mcore_show_led";
				break;
			case 0xE00000A: /* showled */
				result = "mcore.mcore_show_led";
				break;
			case 0xE000008: /* setMotor */
				result = "mcore.mcore_move_wheel_speed";
				break;
			case 0xE000001: /* 0 linefollower */
				result = "mcore.mcore_event_external_linefollower";
				break;
			case 0xE000002: /* 1 linefollower */
				result = "mcore.mcore_event_external_linefollower";
				break;

			case 0x6000001:
				result = "mcore.mcore_when_board_launch";
				break;
		}
		return result;

	}
	/// <summary>
	/// Writes a substack input pointing at the branch's first block. An empty branch gives an empty
	/// id string.
	/// </summary>
	void arg2(int blocknum, int pos, string name, ref string result, List<string> blkstringid)
	{
		// Type 3 marks an input backed by a block; the id inside the quotes is the blkstringid of
		// the after2 or after3 block, so blkstringid must be indexed the same way as _iSis. A pos
		// other than 2 or 3 writes an empty id.
		result = result + "\"" + name + "\":[3,\"";
		switch (pos)
		{
			case 2:
				if (myiS._iSis[blocknum].after2 != -1)
				{
					result = result + blkstringid[myiS._iSis[blocknum].after2];
				}
				break;
			case 3:
				if (myiS._iSis[blocknum].after3 != -1)
				{
					result = result + blkstringid[myiS._iSis[blocknum].after3];
				}
				break;
		}
		result = result + "\"]";
	}
	/// <summary>
	/// float.TryParse uses the current culture's number format and sets r to 0 on failure, so a
	/// non-numeric or empty slot reads as zero instead of throwing.
	/// </summary>
	float argval(int blocknum, int pos)
	{
		float r = 0;
		float.TryParse (myiS._iSis [blocknum].values [pos], out r);
		return r;
	}
	/// <summary>
	/// Writes a type-1 input holding a type-9 colour value; X6 pads to six uppercase hex digits, so
	/// 0x00FF00 keeps its leading zeros as #00FF00.
	/// </summary>
	void arghex(int blocknum, string name, ref string result, uint val)
	{
		result = result + "\"" + name + "\":[1,[9,\"#";
		result = result + val.ToString ("X6");
		result = result + "\"]]";
	}

	/// <summary>
	/// A literal is written as a type-4 text shadow. A variable is written as an inline type-12
	/// reference. Anything else is written as a reference to the reporter block's id.
	/// </summary>
	void arg(int blocknum, int pos, string name, ref string result, List<string> blkstringid, List<string> varsstringid)
	{
		// valuesblock[pos] is -1 when the slot holds typed text, and otherwise the index in _iSis
		// of the reporter block plugged into that slot.
		int bv = myiS._iSis[blocknum].valuesblock[pos];
		if (bv == -1)
		{
			result = result + "\"" + name + "\":[1,[4,\"";
			result = result + myiS._iSis[blocknum].values[pos];
			result = result + "\"]]";
			return;
		}
		// The strict comparisons leave out 0x10000000 itself, which is the set-variable block, so
		// only reporter ids from 0x10000001 upward take the variable path.
		if ( (myiS._iSis[bv].id > 0x10000000) && (myiS._iSis[bv].id<0x20000000))
		{
			// The variable index is the id minus 0x10000001, matching the reporter id scheme used
			// by the runtime.
			uint ti = myiS._iSis[bv].id - 0x10000001;
			result = result + "\"" + name + "\":[3,[12,\"";
			result = result + myiS._iVis[(int)ti].name;
			result = result + "\",\"";
			result = result + varsstringid[(int)ti];
			result = result + "\"],[5,\"1\"]]";
			return;
		}
		// Any other reporter is referenced only by its id here; exportmblock5 writes that block
		// separately through generateoneblock, so the reference resolves inside the same blocks
		// object.
		result = result + "\"" + name + "\":[3,\"";
		result = result + blkstringid[bv];
		result = result + "\"]";
	}
	/// <summary>
	/// Builds the comma-separated body of one block's inputs object by dispatching on its id to
	/// arg, arg2 or arghex with a slot index and input name; an id with no case returns an empty
	/// string, giving an empty inputs object.
	/// </summary>
	string getinputs(int blocknum, List<string> blkstringid , List<string> varsstringid)
	{
		string result = "";
		uint id = myiS._iSis[blocknum].id;

		if (id == 0x10000000)//variable
		{
			arg(blocknum, 3, "VALUE", ref result, blkstringid , varsstringid);
		}

		else if ((id == 0xE000009) || (id == 0xE00000A)) //showled color
		{
			// Percent inputs are scaled to 0 to 255 and packed as RRGGBB. For example, 100,50,0
			// gives FF7F00.
			float retval = argval (blocknum, 1) * 255.0f / 100.0f;
			uint val;
			uint rr = 0xffffffff;
			// The cast to uint truncates toward zero, so 50 percent, which scales to 127.5,
			// becomes 127 before it is shifted into the red byte.
			rr  = ((uint)retval ) << 16;
			retval = argval (blocknum, 3) * 255.0f / 100.0f;
			rr |= ((uint)retval ) << 8;
			retval = argval (blocknum, 5) * 255.0f / 100.0f;
			rr |= ((uint)retval );
			val = rr;
			arghex(blocknum, "COLOR", ref result, val);
		}

		else if (id == 0x7000007) //controlrepeat
		{
			// Slot 1 holds the count and the body is taken from after2; the until, if and if-else
			// cases below follow the same pattern of condition in slot 1 and body from after2.
			arg(blocknum, 1, "TIMES", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg2(blocknum, 2, "SUBSTACK", ref result, blkstringid);
		}
		else if (id == 0x7000006) //controluntil
		{
			arg(blocknum, 1, "CONDITION", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg2(blocknum, 2, "SUBSTACK", ref result, blkstringid);
		}
		else if (id == 0x7000005) //controlwaituntil
		{
			arg(blocknum, 1, "CONDITION", ref result, blkstringid, varsstringid);
		}
		else if (id == 0x7000001) //controlwait
		{
			arg(blocknum, 1, "DURATION", ref result, blkstringid, varsstringid);
		}
		else if (id == 0x800000C) //operatorrandom
		{
			arg(blocknum, 1, "FROM", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg(blocknum, 3, "TO", ref result, blkstringid, varsstringid);
		}
		else if (id == 0x7000003) //controlif
		{
			arg(blocknum, 1, "CONDITION", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg2(blocknum, 2, "SUBSTACK", ref result, blkstringid);
		}
		else if (id == 0x7000004) //controlifelse
		{
			// SUBSTACK reads after2 for the then-branch and SUBSTACK2 reads after3 for the
			// else-branch.
			arg(blocknum, 1, "CONDITION", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg2(blocknum, 2, "SUBSTACK", ref result, blkstringid);
			if (result.Length > 0)
				result += ",";
			arg2(blocknum, 3, "SUBSTACK2", ref result, blkstringid);
		}
		else if (id == 0x7000002) //controlforever
		{
			arg2(blocknum, 2, "SUBSTACK", ref result, blkstringid);
		}

		else if (id == 0x8000002) //operatoradd
		{
			// Binary operators take their operands from slots 0 and 2, skipping slot 1, while
			// random, repeat and the condition blocks read slots 1 and 3.
			arg(blocknum, 0, "NUM1", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg(blocknum, 2, "NUM2", ref result, blkstringid, varsstringid);
		}
		else if (id == 0x8000003) //operatorsub
		{
			arg(blocknum, 0, "NUM1", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg(blocknum, 2, "NUM2", ref result, blkstringid, varsstringid);
		}
		else if (id == 0x8000004) //operatormultiply
		{
			arg(blocknum, 0, "NUM1", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg(blocknum, 2, "NUM2", ref result, blkstringid, varsstringid);
		}
		else if (id == 0x8000004 + 1) //operatordivide
		{
			arg(blocknum, 0, "NUM1", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg(blocknum, 2, "NUM2", ref result, blkstringid, varsstringid);
		}
		else if (id == 0x8000006) //operatorless
		{
			arg(blocknum, 0, "OPERAND1", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg(blocknum, 2, "OPERAND2", ref result, blkstringid, varsstringid);
		}
		else if (id == 0x8000007) //operatorequals
		{
			arg(blocknum, 0, "OPERAND1", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg(blocknum, 2, "OPERAND2", ref result, blkstringid, varsstringid);
		}
		else if (id == 0x8000008) //operatorgreater
		{
			arg(blocknum, 0, "OPERAND1", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg(blocknum, 2, "OPERAND2", ref result, blkstringid, varsstringid);
		}

		else if (id == 0xE000008) //setmotorspower
		{
			// Slot 3 is emitted as the left power and slot 1 as the right power.
			arg(blocknum, 3, "POWER_LEFT", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg(blocknum, 1, "POWER_RIGHT", ref result, blkstringid, varsstringid);
		}

		else if (id == 0x8000009) //operatorand
		{
			arg(blocknum, 0, "OPERAND1", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg(blocknum, 2, "OPERAND2", ref result, blkstringid, varsstringid);
		}
		else if (id == 0x800000A) //operatoror
		{
			arg(blocknum, 0, "OPERAND1", ref result, blkstringid, varsstringid);
			if (result.Length > 0)
				result += ",";
			arg(blocknum, 2, "OPERAND2", ref result, blkstringid, varsstringid);
		}
		else if (id == 0x800000B) //operatornot
		{
			// The not operator reads its single operand from slot 1, unlike the binary operators
			// that use slots 0 and 2.
			arg(blocknum, 1, "OPERAND", ref result, blkstringid, varsstringid);
		}
		return result;
	}
	/// <summary>
	/// Fields hold fixed choices rather than plugged inputs; only the set-variable, ultrasonic, two
	/// LED and two line-follower ids get any, and every other block gets an empty fields object.
	/// </summary>
	string getfields(int blocknum, List<string> blkstringid, List<string> varsstringid)
	{
		string result = "";
		uint id = myiS._iSis[blocknum].id;
		if (id == 0x10000000) //data_setvariableto 
		{
			// Slot 1 holds the variable's name as text, so the field is resolved by searching
			// _iVis by name rather than through a stored index.
			string nomvar = (string)myiS._iSis[blocknum].values[1];
			int k, nb = myiS._iVis.Count;
			for (k = 0; k < nb; k++)
			{
				// This name match is case-sensitive, unlike the runtime's case-insensitive match.
				// An unmatched name writes no VARIABLE field.
				if (myiS._iVis[k].name == nomvar)
					break;
			}
			if (k < nb)
			{
				int varnum = k;
				if (varnum != -1)
				{
					result = "\"VARIABLE\":[\"";
					result = result + myiS._iVis[varnum].name;
					result = result + "\",\"";
					result = result + varsstringid[varnum];
					result = result + "\"]";
				}
			}
		}
		else if (id == 0xE000000) //detectUltrasonic
		{
			// The port is written as the constant 3 whatever the block's own slots hold.
			result = "\"PORT\":[\"3\",null]";
		}
		else if (id == 0xE00000A) //showled
		{
			// The two LED ids share an opcode and differ only in this position value, 2 here and 1
			// for the other id.
			result = "\"LED_POSTION\":[\"2\",null]";
		}
		else if (id == 0xE000009) //showled
		{
			result = "\"LED_POSTION\":[\"1\",null]";
		}
		else if (id == 0xE000001) //linefollower
		{
			// The two line-follower ids produce identical text except LINEFOLLOW_STATE, which is 1
			// for one id and 2 for the other.
			result = "\"PORT\":[\"2\",null],\"LINEFOLLOW_STATE\":[\"1\",null],\"BLACK_WHITE\":[\"1\",null]";
		}
		else if (id == 0xE000002) //linefollower
		{
			result = "\"PORT\":[\"2\",null],\"LINEFOLLOW_STATE\":[\"2\",null],\"BLACK_WHITE\":[\"1\",null]";
		}
		return result;
	}
	/// <summary>
	/// Emits one block-editor block as JSON. Only type-1 hats are top level and carry x and y.
	/// </summary>
	public void generateoneblock(int c, ref string result, List<string> blkstringid, List<string> varsstringid)
	{
	// Each entry begins on a new line; the caller adds the separating comma before calling, so
	// this method never writes one itself.
	result = result + "\n";
	result = result + ("\"" + blkstringid[c] + "\":{\"opcode\":\"");
		result = result + opcode(myiS._iSis[c].id);
	result = result + ("\"");

	// parent is taken from the before link and next from the after link, and a -1 link in either
	// becomes JSON null.
	result = result + (",\"parent\":");
	if (myiS._iSis[c].before == -1)
		{
		result = result + ("null");
		}
	else
	{
		result = result + ("\"");
		result = result + blkstringid[myiS._iSis[c].before];
		result = result + ("\"");
	}

	result = result + (",\"next\":");
	if (myiS._iSis[c].after == -1)
	{
		result = result + ("null");
	}
	else
	{
		result = result + ("\"");
		result = result + blkstringid[myiS._iSis[c].after];
		result = result + ("\"");
	}
	result = result + (",\"inputs\":{");
	// The inputs and fields bodies come from getinputs and getfields and are wrapped here in their
	// braces, so those helpers must return only the inner key-value pairs.
	result = result + getinputs(c, blkstringid , varsstringid);
	result = result + ("},\"fields\":{");
	result = result + getfields(c, blkstringid , varsstringid);
	result = result + ("},\"shadow\":false,\"topLevel\":");
	if (myiS._iSis[c].type == 1)
	{
		result = result + ("true");
		result = result + (",\"x\":");
		result = result + myiS._iSis[c].x.ToString();
		result = result + (",\"y\":");
		result = result + myiS._iSis[c].y.ToString();
	}
	else
	{
		result = result + ("false");
	}

	result = result + ("}");
	}

	/// <summary>
	/// Writes one id-to-[name, 0] pair per variable in _iVis order, so varsstringid[k] must hold
	/// the id drawn for variable k; commas are placed only between entries.
	/// </summary>
	string getvariables(List<string> varsstringid)
	{
		string result = "";
		int k, nb = myiS._iVis.Count;
		for (k = 0; k < nb; k++)
		{
			if (k > 0)
				result += ",";
			result = result + "\"" + varsstringid[k]  + "\":[\"" + myiS._iVis[k].name + "\",0]";
		}
		return result;
	}

	/// <summary>
	/// Writes a Python boolean expression for the block plugged into the slot; an empty slot writes
	/// nothing, and an id with no case also writes nothing. Comparisons write their operands
	/// through generatevalue, while and, or and not recurse into this method.
	/// </summary>
	public void generatebvalue(int pos, int posvalue, ref string result)
	{
		int bv = myiS._iSis[pos].valuesblock[posvalue];
		if (bv == -1)
		{
			return;
		}

		uint id = myiS._iSis[bv].id;
		switch (id)
		{
			case 0x8000006: /*operatorless */
			{
					generatevalue(bv, 0, ref result);
					// No parentheses are added around operands, so the text groups by Python's own
					// operator precedence.
					result=result+"<";
					generatevalue(bv, 2, ref result);
					break;
			}
			case 0x8000007: /*operatorequals */
			{
					generatevalue(bv, 0, ref result);
					result=result+"==";
					generatevalue(bv, 2, ref result);
					break;
			}
			case 0x8000008: /*operatorgreater */
			{
					generatevalue(bv, 0, ref result);
					result=result+">";
					generatevalue(bv, 2, ref result);
					break;
			}
			case 0x8000009: /*and */
			{
					generatebvalue(bv, 0, ref result);
					result=result+" and ";
					generatebvalue(bv, 2, ref result);
					break;
			}
			case 0x800000A: /*or */
			{
					generatebvalue(bv, 0, ref result);
					result=result+" or ";					
					generatebvalue(bv, 2, ref result);
					break;
			}
			case 0x20000003: /*leftsensor */
			{
					result =result + "leftlinesensor()";
					break;
			}
			case 0x20000004: /*rightsensor */
			{
					result =result + "rightlinesensor()";
					break;
			}
			case 0x800000B: /*not */
			{
					result=result+"not ";
					generatebvalue(bv, 1, ref result);
					break;
			}
		}
    }

	/// <summary>
	/// Writes pccvalues[posvalue] directly and ignores valuesblock, so a reporter plugged into that
	/// slot is never used and the value is always written as a plain number.
	/// </summary>
	public void generatepcvalue(int pos, int posvalue, ref string result)
	{
		result = result + myiS._iSis[pos].pccvalues[posvalue].ToString();
	}
	/// <summary>
	/// C counterpart of generatebvalue: and, or and not become &amp;&amp;, || and !, comparisons go
	/// through generatecvalue, and the sensor ids become read calls or constants.
	/// </summary>
	public void generatecbvalue(int pos, int posvalue, ref string result)
	{
		int bv = myiS._iSis[pos].valuesblock[posvalue];
		if (bv == -1)
		{
			return;
		}
		uint id = myiS._iSis[bv].id;
		switch (id)
		{
			case 0x8000006: /*operatorless */
				{
					generatecvalue(bv, 0, ref result);
					result = result + "<";
					generatecvalue(bv, 2, ref result);
					break;
				}
			case 0x8000007: /*operatorequals */
				{
					generatecvalue(bv, 0, ref result);
					result = result + "==";
					generatecvalue(bv, 2, ref result);
					break;
				}
			case 0x8000008: /*operatorgreater */
				{
					generatecvalue(bv, 0, ref result);
					result = result + ">";
					generatecvalue(bv, 2, ref result);
					break;
				}
			case 0x8000009: /*and */
				{
					generatecbvalue(bv, 0, ref result);
					result = result + " && ";
					generatecbvalue(bv, 2, ref result);
					break;
				}
			case 0x800000A: /*or */
				{
					generatecbvalue(bv, 0, ref result);
					result = result + " || ";
					generatecbvalue(bv, 2, ref result);
					break;
				}
			case 0x800000B: /*not */
				{
					result = result + "! ";
					generatecbvalue(bv, 1, ref result);
					break;
				}
            case 0xE000001: /*linefollower0 */
                {
                    // Each line-follower id masks one bit of readSensors, 1 or 2, so the test is
                    // true in C whenever that bit is set.
                    result = result + "(linefollower_2.readSensors()&1)";
                    break;
                }
            case 0xE000002: /*linefollower1 */
                {
                    result = result + "(linefollower_2.readSensors()&2)";
                    break;
                }
            case 0x20000003: /*leftsensor */
				{
					// In this C output the two sensor ids are written as the constants 1 and 0
					// rather than as reads.
					result = result + "1";
					break;
				}
			case 0x20000004: /*rightsensor */
				{
					result = result + "0";
					break;
				}
			case 0x20000005: /*PinDigitalSensor */
				{
					// The pin comes from pccvalues through generatepcvalue, so a pin choice of 7
					// gives digitalRead(7).
					result = result + "digitalRead(";
					generatepcvalue(bv, 1,ref result);
					result = result + ")";
					break;
				}
		}

	}
	/// <summary>
	/// Writes a numeric expression. Variables become __&lt;index&gt;. Device-specific reporters
	/// depend on exactly one object being selected.
	/// </summary>
	public void generatevalue(int pos, int posvalue, ref string result)
	{
		// A literal slot is copied into the output as raw text without quotes, so typed 3.5
		// becomes 3.5 in the generated code.
		int bv = myiS._iSis[pos].valuesblock[posvalue];
		if (bv == -1)
		{
			result = result + myiS._iSis[pos].values[posvalue];
			return;
		}
		uint id = myiS._iSis[bv].id;
		if ((id > 0x10000000) && (id < 0x20000000))
		{
			// For example, reporter id 0x10000003 gives __2, the third entry of _iVis, which the
			// exporters declare with the same name.
			result = result + "__" + (id - 0x10000001).ToString();
			return;
		}
		// Device reporters are checked before the arithmetic ids; the ids of the two device
		// sections, the operators and the later device section are all distinct, so at most one of
		// them writes for a given id.
		if (talsaromain.selectedObjects.Count == 1)
		{
			midevice m = talsaromain.selectedObjects[0].GetComponent<midevice>();
			if (m)
			{
                if (m.catname == "Ednex")
                {
                    if (id == 0x20000009)
                    {
                        result = result + "robo.read_encoder_count(";
                        generatevalue(bv, 1, ref result);
                        result = result + ")";

                    }
                    if (id == 0x2000000A)
                    {
                        // The first call takes slot 3 as its argument and slot 1 as the index into
                        // its result, so literals 2 in slot 3 and 0 in slot 1 give
                        // robo.line_sensor(2)[0].
                        result = result + "robo.line_sensor(";
                        generatevalue(bv, 3, ref result);
                        result = result + ")[";
                        generatevalue(bv, 1, ref result);
                        result = result + "]";

                    }
                    if (id == 0x2000000B)
                    {
                        result = result + "robo.distance_sensor(";
                        generatevalue(bv, 1, ref result);
                        result = result + ")";
                    }
                    
                }
				if (m)
				{
					if ((m.devicename == "Codok")||(m.devicename == "Maqueen"))
					{
						if (id == 0x20000002) /* ultrasonic codok*/
						{
							result = result + "getussensor()";
						}
					}
				}
			}
		}
		if (id == 0x800000C) //operatorrandom
		{
			// The bounds are themselves expressions, written recursively, with slot 1 as the lower
			// bound and slot 3 as the upper.
			result = result + "random.randint(";
			generatevalue(bv, 1, ref result);
			result = result + ",";
			generatevalue(bv, 3, ref result);
			result = result + ")";
		}
		else if (id == 0x8000002) //operatoradd
		{
			// Operands are joined with no parentheses, so the written expression groups by the
			// target language's precedence rather than by the nesting of the blocks.
			generatevalue(bv, 0, ref result);
			result = result + "+";
			generatevalue(bv, 2, ref result);
		}
		else if (id == 0x8000003) //operatorsub
		{
			generatevalue(bv, 0, ref result);
			result = result + "-";
			generatevalue(bv, 2, ref result);
		}
		else if (id == 0x8000004) //operatormultiply
		{
			generatevalue(bv, 0, ref result);
			result = result + "*";
			generatevalue(bv, 2, ref result);
		}
		else if (id == 0x8000004 + 1) //operatordivide
		{
			generatevalue(bv, 0, ref result);
			result = result + "/";
			generatevalue(bv, 2, ref result);
		}

		if (talsaromain.selectedObjects.Count == 1)
		{
			midevice m = talsaromain.selectedObjects[0].GetComponent<midevice>();
			if (m)
			{
				if (m.devicename == "ev3")
				{
					if (id == 0xE000002) //leftmotoreatpositionId
					{
						// Slot 1 holds the port as text and is pasted into the object name, so
						// port A gives mA.position.
						result = result + "m" + myiS._iSis[bv].values[1] + ".position";
					}
					if (id == 0xE000004) //ir sensor
					{
						result = result + "ir" + myiS._iSis[bv].values[1] + ".value()";
					}
					if (id == 0xE000005) //us sensor
					{
						result = result + "us" + myiS._iSis[bv].values[1] + ".value()";
					}
					if (id == 0xE000006) //colorsensor
					{
						// The sensor name comes from text slot 3, while the mode is read from
						// pccvalues[1].
						result = result + "cl" + myiS._iSis[bv].values[3] + ".value(";
						// A nonzero colour mode inserts a mode line at the #insertposition marker,
						// if one exists in the output text.
						if (myiS._iSis[bv].pccvalues[1] > 0)
						{
							// result holds the whole program text built so far, so the search also
							// covers the prelude; the line is inserted before the marker, which
							// stays in place, so later colour sensors insert after earlier ones,
							// and a sensor used twice inserts its line twice.
							int sg = result.IndexOf("#insertposition");
							if (sg >= 0)
							{
								result = result.Substring(0, sg)+ "cl" + myiS._iSis[bv].values[3] + ".mode='RGB-RAW'\n"+result.Substring(sg);
							}
						}
						// Modes 1 to 3 pass 0, 1 or 2 to value(), and mode 0 leaves the
						// parentheses empty, so mode 2 on sensor 1 gives cl1.value(1).
						switch (myiS._iSis[bv].pccvalues[1])
						{
							case 1:
								result = result + "0";
								break;
							case 2:
								result = result + "1";
								break;
							case 3:
								result = result + "2";
								break;
							case 0:
								break;
						}
						result = result + ")";
					}

				}
			}
		}

	}

	/// <summary>
	/// C counterpart of generatevalue: literals and variables are written the same way, while the
	/// sub-expressions of random and of the arithmetic operators are written through generatevalue
	/// rather than this method.
	/// </summary>
	public void generatecvalue(int pos, int posvalue, ref string result)
	{
		int bv = myiS._iSis[pos].valuesblock[posvalue];
		if (bv == -1)
		{
			result = result + myiS._iSis[pos].values[posvalue];
			return;
		}
		uint id = myiS._iSis[bv].id;
		if ((id > 0x10000000) && (id < 0x20000000))
		{
			result = result + "__" + (id - 0x10000001).ToString();
			return;
		}
		if (id == 0x800000C) //operatorrandom
		{
			result = result + "random(";
			generatevalue(bv, 1, ref result);
			result = result + ",";
			generatevalue(bv, 3, ref result);
			result = result + ")";
		}
		else if (id == 0x8000002) //operatoradd
		{
			generatevalue(bv, 0, ref result);
			result = result + "+";
			generatevalue(bv, 2, ref result);
		}
		else if (id == 0x8000003) //operatorsub
		{
			generatevalue(bv, 0, ref result);
			result = result + "-";
			generatevalue(bv, 2, ref result);
		}
		else if (id == 0x8000004) //operatormultiply
		{
			generatevalue(bv, 0, ref result);
			result = result + "*";
			generatevalue(bv, 2, ref result);
		}
		else if (id == 0x8000004 + 1) //operatordivide
		{
			generatevalue(bv, 0, ref result);
			result = result + "/";
			generatevalue(bv, 2, ref result);
		}
		else if (id == 0xE000000) //detectUltrasonic
		{
			// The ultrasonic reporter becomes a fixed call on ultrasonic_3, in step with the
			// constant PORT 3 that getfields writes for the same id.
			result = result + "ultrasonic_3.distanceCm()";
		}
		else if (id == 0x20000007) //PinAnalogSensor
		{
			// The analog pin follows an A prefix and comes from pccvalues[1], so choice 2 gives
			// analogRead(A2).
			result = result + "analogRead(A";
			generatepcvalue(bv, 1,ref result);
			result = result + ")";
		}
	}

	/// <summary>
	/// The generated program is a state machine. Variable _&lt;branch&gt; holds the index of the
	/// block to run next, and 10000 marks the end of the chain.
	/// </summary>
	void gotoafter(int after, int branch, ref string result, string indent)
	{
		// -1 is turned into 10000 so the assignment always holds a number; as long as the program
		// has fewer than 10000 blocks, no step index equals it and the chain stops there.
		if (after == -1)
			after = 10000;
		result = result + indent + "_" + branch.ToString() + "=" + after.ToString() + "\n";
	}
	/// <summary>
	/// Opens a guarded step and adds one tab; each addcond is paired with closecond, which only
	/// removes the tab because Python needs no closing text.
	/// </summary>
	void addcond(int c, int branch, ref string result, ref string indent)
	{
		result = result + indent + "if _" + branch.ToString() + "==" + c.ToString() + ":\n";
		indent = indent + "\t";
	}
	/// <summary>
	/// Removes one character, so the indent must be built only from single tabs.
	/// </summary>
	void closecond(ref string indent)
	{
		indent = indent.Substring(0, indent.Length - 1);
	}

	/// <summary>
	/// The C forms of the three helpers: the assignment ends with a semicolon, and addcondc and
	/// closecondc also write the opening and closing braces at the inner indent.
	/// </summary>
	void gotoafterc(int after, int branch, ref string result, string indent)
	{
		if (after == -1)
			after = 10000;
		result = result + indent + "_" + branch.ToString() + "=" + after.ToString() + ";\n";
	}
	void addcondc(int c, int branch, ref string result, ref string indent)
	{
		result = result + indent + "if (_" + branch.ToString() + "==" + c.ToString() + ")\n";
		indent = indent + "\t";
		result = result + indent + "{\n";
	}
	void closecondc(ref string result, ref string indent)
	{
		result = result + indent + "}\n";
		indent = indent.Substring(0, indent.Length - 1);
	}




	/// <summary>
	/// Emits one block as an "if _branch == c" step of the state machine. forceafter overrides the
	/// successor so a body's last block can jump back to its loop or on to the block after the
	/// enclosing if.
	/// </summary>
	public void generatepyfromoneblock(int c, int branch, ref string indent, ref string result, int mode, int forceafter)
	{
		// after is computed once here and is used by every step this call writes, including the
		// exit branches of loops and ifs.
		int after = forceafter;
		if (forceafter == -1)
		{
			after = myiS._iSis[c].after;
		}
		// scratchtopython passes its mode plus one, so its modes 0 and 1 arrive here as 1 and 2;
		// the whole body sits inside this test, so a mode below 1 writes nothing.
		if (mode >= 1) //MP and EV3
		{
			if (talsaromain.selectedObjects.Count == 1)
			{
				midevice m = talsaromain.selectedObjects[0].GetComponent<midevice>();
				if (m)
				{
                    // Device blocks are matched on the selected object's catname or devicename,
                    // with exact, case-sensitive comparisons; their ids do not overlap the generic
                    // control ids handled further down.
                    if (m.catname == "Ednex")
                    {
                        uint id;
                        id = myiS._iSis[c].id;
                        if (id == 0x20000001)
                        {
                            addcond(c, branch, ref result, ref indent);
                            result = result + indent + "robo.move_forward(";
                            generatevalue(c, 1, ref result);
                            result = result + ")\n";
                            gotoafter(after, branch, ref result, indent);
                            closecond(ref indent);
                        }
                        
                        if (id == 0x20000002)
                        {
                            addcond(c, branch, ref result, ref indent);
                            result = result + indent + "robo.move_backward(";
                            generatevalue(c, 1, ref result);
                            result = result + ")\n";
                            gotoafter(after, branch, ref result, indent);
                            closecond(ref indent);
                        }
                        if (id == 0x20000003)
                        {
                            addcond(c, branch, ref result, ref indent);
                            result = result + indent + "robo.move_right(";
                            generatevalue(c, 1, ref result);
                            result = result + ")\n";
                            gotoafter(after, branch, ref result, indent);
                            closecond(ref indent);
                        }
                        if (id == 0x20000004)
                        {
                            addcond(c, branch, ref result, ref indent);
                            result = result + indent + "robo.move_left(";
                            generatevalue(c, 1, ref result);
                            result = result + ")\n";
                            gotoafter(after, branch, ref result, indent);
                            closecond(ref indent);

                        }
                        if (id == 0x20000005)
                        {
                            addcond(c, branch, ref result, ref indent);
                            result = result + indent + "robo.rotate_right(";
                            generatevalue(c, 1, ref result);
                            result = result + ")\n";
                            gotoafter(after, branch, ref result, indent);
                            closecond(ref indent);

                        }
                        if (id == 0x20000006) 
                        {
                            addcond(c, branch, ref result, ref indent);
                            result = result + indent + "robo.rotate_left(";
                            generatevalue(c, 1, ref result);
                            result = result + ")\n";
                            gotoafter(after, branch, ref result, indent);
                            closecond(ref indent);

                        }
                        if (id == 0x20000007) 
                        {
                            addcond(c, branch, ref result, ref indent);
                            result = result + indent + "robo.clear_encoder_count(";
                            generatevalue(c, 1, ref result);
                            result = result + ")\n";
                            gotoafter(after, branch, ref result, indent);
                            closecond(ref indent);

                        }
                        if (id == 0x20000008)
                        {
                            addcond(c, branch, ref result, ref indent);
                            result = result + indent + "robo.rgb_ledshow(";
                            generatevalue(c, 1, ref result);
                            result = result + ",";
                            generatevalue(c, 2, ref result);
                            result = result + ",";
                            generatevalue(c, 3, ref result);
                            result = result + ",";
                            generatevalue(c, 4, ref result);
                            result = result + ")\n";
                            gotoafter(after, branch, ref result, indent);
                            closecond(ref indent);

                        }
                    }
                    // This devicename section reuses the id numbers of the catname section above
                    // with other meanings, so the selected device decides what an id such as
                    // 0x20000001 writes.
                    if ((m.devicename == "Codok") || (m.devicename == "Maqueen"))
					{
						uint id;
						id = myiS._iSis[c].id;
						if (id == 0x20000001)
						{
							addcond(c, branch, ref result, ref indent);
							// One block drives both wheels: slot 1 goes to wheel 0 and slot 3 to
							// wheel 1, each written as an expression.
							result = result + indent + "setspeed(0,";
							generatevalue(c, 1, ref result);
							result = result + ")\n";
							result = result + indent + "setspeed(1,";
							generatevalue(c, 3, ref result);
							result = result + ")\n";
							gotoafter(after, branch, ref result, indent);
							closecond(ref indent);
						}
						if (id == 0x20000005)
						{
							addcond(c, branch, ref result, ref indent);
							// The image name from slot 1 is pasted after Image. without quotes,
							// while the two text blocks below wrap slot 1 in double quotes.
							result = result + indent + "display.show(Image." + myiS._iSis[c].values[1] + ")\n";
							gotoafter(after, branch, ref result, indent);
							closecond(ref indent);
						}
						if (id == 0x20000006)
						{
							addcond(c, branch, ref result, ref indent);
							result = result + indent + "display.show(\"" + myiS._iSis[c].values[1] + "\")\n";
							gotoafter(after, branch, ref result, indent);
							closecond(ref indent);
						}
						if (id == 0x20000007)
						{
							addcond(c, branch, ref result, ref indent);
							result = result + indent + "display.scroll(\"" + myiS._iSis[c].values[1] + "\")\n";
							gotoafter(after, branch, ref result, indent);
							closecond(ref indent);
						}
						if (id == 0x20000008)
						{
							addcond(c, branch, ref result, ref indent);
							result = result + indent + "display.clear()\n";
							gotoafter(after, branch, ref result, indent);
							closecond(ref indent);
						}
						if (id == 0x20000009)
						{
							addcond(c, branch, ref result, ref indent);
							// Slot 1 is matched as text; 'all' and 'tout' both expand to four
							// calls for LEDs 0 to 3, and an unlisted value writes no call, though
							// the step still advances.
							switch (myiS._iSis[c].values[1])
							{
								case "all":
								case "tout":
									// The colour components come from slots 3, 5 and 7 and are
									// written again for every LED, so a plugged expression is
									// evaluated once per call.
									result = result + indent + "setrgbled(0,";
									generatevalue(c, 3, ref result);
									result = result + ",";
									generatevalue(c, 5, ref result);
									result = result + ",";
									generatevalue(c, 7, ref result);
									result = result + ")\n";
									result = result + indent + "setrgbled(1,";
									generatevalue(c, 3, ref result);
									result = result + ",";
									generatevalue(c, 5, ref result);
									result = result + ",";
									generatevalue(c, 7, ref result);
									result = result + ")\n";
									result = result + indent + "setrgbled(2,";
									generatevalue(c, 3, ref result);
									result = result + ",";
									generatevalue(c, 5, ref result);
									result = result + ",";
									generatevalue(c, 7, ref result);
									result = result + ")\n";
									result = result + indent + "setrgbled(3,";
									generatevalue(c, 3, ref result);
									result = result + ",";
									generatevalue(c, 5, ref result);
									result = result + ",";
									generatevalue(c, 7, ref result);
									result = result + ")\n";
									break;
								case "0":
									result = result + indent + "setrgbled(0,";
									generatevalue(c, 3, ref result);
									result = result + ",";
									generatevalue(c, 5, ref result);
									result = result + ",";
									generatevalue(c, 7, ref result);
									result = result + ")\n";
									break;
								case "1":
									result = result + indent + "setrgbled(1,";
									generatevalue(c, 3, ref result);
									result = result + ",";
									generatevalue(c, 5, ref result);
									result = result + ",";
									generatevalue(c, 7, ref result);
									result = result + ")\n";
									break;
								case "2":
									result = result + indent + "setrgbled(2,";
									generatevalue(c, 3, ref result);
									result = result + ",";
									generatevalue(c, 5, ref result);
									result = result + ",";
									generatevalue(c, 7, ref result);
									result = result + ")\n";
									break;
								case "3":
									result = result + indent + "setrgbled(3,";
									generatevalue(c, 3, ref result);
									result = result + ",";
									generatevalue(c, 5, ref result);
									result = result + ",";
									generatevalue(c, 7, ref result);
									result = result + ")\n";
									break;
							}
							gotoafter(after, branch, ref result, indent);
							closecond(ref indent);
						}

						if (id == 0x2000000A)
						{
							addcond(c, branch, ref result, ref indent);
							// 'gauche' and 'left' both select LED 0 and 'droite' and 'right'
							// select LED 1; the next id writes the same choices with False.
							switch (myiS._iSis[c].values[1])
							{
								case "tout":
								case "all":
									result = result + indent + "setfrontled(0,True)\n";
									result = result + indent + "setfrontled(1,True)\n";
									break;
								case "gauche":
								case "left":
									result = result + indent + "setfrontled(0,True)\n";
									break;
								case "droite":
								case "right":
									result = result + indent + "setfrontled(1,True)\n";
									break;
							}
							gotoafter(after, branch, ref result, indent);
							closecond(ref indent);
						}
						if (id == 0x2000000B)
						{
							addcond(c, branch, ref result, ref indent);
							switch (myiS._iSis[c].values[1])
							{
								case "tout":
								case "all":
									result = result + indent + "setfrontled(0,False)\n";
									result = result + indent + "setfrontled(1,False)\n";
									break;
								case "gauche":
								case "left":
									result = result + indent + "setfrontled(0,False)\n";
									break;
								case "droite":
								case "right":
									result = result + indent + "setfrontled(1,False)\n";
									break;
							}
							gotoafter(after, branch, ref result, indent);
							closecond(ref indent);
						}


					}
				}
			}
			uint id1;
			id1 = myiS._iSis[c].id;
			// The start hat writes a step whose only action is to move on to the next block of its
			// chain.
			if (id1 == 0x6000001)///when greenflag clicked
			{
				addcond(c, branch, ref result, ref indent);
				gotoafter(after, branch, ref result, indent);
				closecond(ref indent);
			}
			else if (id1 == 0x7000001) //controlwait
			{
				addcond(c, branch, ref result, ref indent);
				if (mode == 1)
				{
					// The wait uses _t<c> as a deadline in milliseconds, where 0 means not
					// started. For example, a value of 2 sets the deadline 2000 ms ahead, and the
					// block advances once ticks_ms reaches it.
					result = result + indent + "if _t" + c.ToString() + "==0:\n";
					indent = indent + "\t";
					result = result + indent + "_t" + c.ToString() + "=utime.ticks_ms()+(1000*";
					generatevalue(c, 1, ref result);
					result = result + ")\n";
					indent = indent.Substring(0, indent.Length - 1);
					result = result + indent + "else:\n";
					indent = indent + "\t";
					result = result + indent + "if utime.ticks_ms()>=_t" + c.ToString() + ":\n";
					indent = indent + "\t";
					result = result + indent + "_t" + c.ToString() + "=0\n";
				}
				// Mode 2 keeps the deadline in the seconds returned by time.clock(), so the
				// duration is added without the factor of 1000; a value of 2 waits until the clock
				// reaches its start value plus 2.
				if (mode == 2)
				{
					result = result + indent + "if _t" + c.ToString() + "==0:\n";
					indent = indent + "\t";
					result = result + indent + "_t" + c.ToString() + "=time.clock()+(";
					generatevalue(c, 1, ref result);
					result = result + ")\n";
					indent = indent.Substring(0, indent.Length - 1);
					result = result + indent + "else:\n";
					indent = indent + "\t";
					result = result + indent + "if time.clock()>=_t" + c.ToString() + ":\n";
					indent = indent + "\t";
					result = result + indent + "_t" + c.ToString() + "=0\n";
				}
				// The successor is written inside the time test, so the state advances only after
				// the deadline has passed and _t has been reset to 0, ready for the next visit.
				gotoafter(after, branch, ref result, indent);
				// Two indents were opened for the else and the time test, so both are undone
				// before closing the step.
				indent = indent.Substring(0, indent.Length - 1);
				indent = indent.Substring(0, indent.Length - 1);
				closecond(ref indent);

			}
			else if (id1 == 0x7000002) //controlforever
			{
				// The forever step only jumps to the first body block; it is not revisited
				// afterwards, so its own after link is never used.
				int after2block = myiS._iSis[c].after2;
				if (after2block != -1)
				{
					addcond(c, branch, ref result, ref indent);
					int ogafter = after2block;
					result = result + indent + "_" + branch.ToString() + "=" + after2block.ToString() + "\n";
					closecond(ref indent);
					// Each body block is written at the current indent under the same state
					// variable, so it becomes one more top-level step in the loop.
					for (; after2block != (-1); )
					{
						int nextblock = myiS._iSis[after2block].after;
						// The last body block jumps back to the first body block, so the body
						// loops forever.
						generatepyfromoneblock(after2block, branch, ref indent, ref result, mode, ((nextblock == -1) ? ogafter : -1));
						after2block = nextblock;
					}
				}
				else
				{
					// With an empty body no guarded step is written for this block; only a pass
					// line is added.
					result = result + indent + "pass\n";
				}
			}
			else if (id1 == 0x7000003)
			{
				addcond(c, branch, ref result, ref indent);
				// The condition is tested inside the step: true jumps to the first body block and
				// false jumps straight to the successor.
				result = result + indent + "if ";
				generatebvalue(c, 1, ref result);
				result = result + ":\n";

				int after2block = myiS._iSis[c].after2;
				if (after2block != -1)
				{
					indent = indent + "\t";
					result = result + indent + "_" + branch.ToString() + "=" + after2block.ToString() + "\n";
					indent = indent.Substring(0, indent.Length - 1);
					result = result + indent + "else:\n";
					indent = indent + "\t";
					gotoafter(after, branch, ref result, indent);
					indent = indent.Substring(0, indent.Length - 1);
					closecond(ref indent);
					for (; after2block != (-1); )
					{
						int sv = after2block;
						after2block = myiS._iSis[after2block].after;
						int n1 = myiS._iSis[c].after;
						// Each body block's successor is the next body block, and the last one
						// goes to the if's own after or, when that is -1, to the inherited
						// forceafter. For example, with body blocks 5 and 6 and an after of 9,
						// block 5 gets 6 and block 6 gets 9.
						generatepyfromoneblock(sv, branch, ref indent, ref result, mode,
							(after2block == -1) ? ((n1 == -1) ? forceafter : n1) : after2block);
					}
				}

				else
				{
					indent = indent + "\t";
					gotoafter(after, branch, ref result, indent);
					indent = indent.Substring(0, indent.Length - 1);
					closecond(ref indent);
				}
			}
			else if (id1 == 0x7000004)
			{
				// Each branch jumps to its first block, and an empty branch jumps straight to the
				// successor.
				addcond(c, branch, ref result, ref indent);
				result = result + indent + "if ";
				generatebvalue(c, 1, ref result);
				result = result + ":\n";
				int after2block = myiS._iSis[c].after2;
				int after3block = myiS._iSis[c].after3;
				indent = indent + "\t";
				if (after2block == -1)
				{
					gotoafter(after, branch, ref result, indent);
				}
				else
				{
					result = result + indent + "_" + branch.ToString() + "=" + after2block.ToString() + "\n";
				}
				indent = indent.Substring(0, indent.Length - 1);
				// closecond and the tab added right after cancel out, leaving the indent at the
				// level of the inner if, so the else lines up with it.
				closecond(ref indent);
				indent = indent + "\t";
				result = result + indent + "else:\n";
				indent = indent + "\t";
				if (after3block == -1)
				{
					gotoafter(after, branch, ref result, indent);
				}
				else
				{
					result = result + indent + "_" + branch.ToString() + "=" + after3block.ToString() + "\n";
				}
				// These two removals undo the else's indent and the one opened by addcond, since
				// closecond was already used above.
				indent = indent.Substring(0, indent.Length - 1);
				indent = indent.Substring(0, indent.Length - 1);

				// Both branches end at the same successor, so after either runs the chain
				// continues at the if-else's after link, or at forceafter when there is none.
				for (; after2block != (-1); )
				{
					int sv = after2block;
					after2block = myiS._iSis[after2block].after;
					int n1 = myiS._iSis[c].after;
					generatepyfromoneblock(sv, branch, ref indent, ref result, mode,
						(after2block == -1) ? ((n1 == -1) ? forceafter : n1) : after2block);
				}
				for (; after3block != (-1); )
				{
					int sv = after3block;
					after3block = myiS._iSis[after3block].after;
					int n1 = myiS._iSis[c].after;
					generatepyfromoneblock(sv, branch, ref indent, ref result, mode,
						(after3block == -1) ? ((n1 == -1) ? forceafter : n1) : after3block);
				}

			}
			else if (id1 == 0x7000005)
			{
				// The step advances only on a pass where the condition is true; otherwise the
				// state stays and the test repeats on the next pass of the loop.
				addcond(c, branch, ref result, ref indent);
				result = result + indent + "if ";
				generatebvalue(c, 1, ref result);
				result = result + ":\n";
				indent = indent + "\t";
				gotoafter(after, branch, ref result, indent);
				indent = indent.Substring(0, indent.Length - 1);
				closecond(ref indent);
			}
			else if (id1 == 0x7000006)
			{
				addcond(c, branch, ref result, ref indent);
				// While the condition is false the step enters the body, and once it is true the
				// step moves to the successor.
				result = result + indent + "if not(";
				generatebvalue(c, 1, ref result);
				result = result + "):\n";
				int after2block = myiS._iSis[c].after2;
				indent = indent + "\t";
				if (after2block == -1)
				{
					gotoafter(after, branch, ref result, indent);
				}
				else
				{
					result = result + indent + "_" + branch.ToString() + "=" + after2block.ToString() + "\n";
				}
				indent = indent.Substring(0, indent.Length - 1);
				closecond(ref indent);
				indent = indent + "\t";
				result = result + indent + "else:\n";
				indent = indent + "\t";
				gotoafter(after, branch, ref result, indent);
				indent = indent.Substring(0, indent.Length - 1);
				indent = indent.Substring(0, indent.Length - 1);

				for (; after2block != (-1); )
				{
					int sv = after2block;
					after2block = (myiS._iSis[after2block].after);
					// The last body block returns to c, so the condition is tested again after
					// each pass through the body.
					generatepyfromoneblock(sv, branch, ref indent, ref result, mode, after2block == -1 ? c : after2block);
				}
			}
			else if (id1 == 0x7000007) //controlrepeat
			{
				addcond(c, branch, ref result, ref indent);
				// _c<c> is -1 when idle. It is loaded with the count, then decremented before each
				// check. For example, a count of 3 runs the body at 2, 1 and 0, then exits at -1,
				// which also re-arms it.
				result = result + indent + "if _c" + c.ToString() + "<0:\n";
				result = result + indent + "\t_c" + c.ToString() + "=";
				generatevalue(c, 1, ref result);
				result = result + "\n";
				result = result + indent + "_c" + c.ToString() + "=_c" + c.ToString() + "-1\n";
				result = result + indent + "if _c" + c.ToString() + ">=0:\n";

				int after2block = myiS._iSis[c].after2;
				indent = indent + "\t";
				if (after2block == -1)
				{
					gotoafter(after, branch, ref result, indent);
				}
				else
				{
					result = result + indent + "_" + branch.ToString() + "=" + after2block.ToString() + "\n";
				}
				indent = indent.Substring(0, indent.Length - 1);
				closecond(ref indent);
				indent = indent + "\t";
				result = result + indent + "else:\n";
				indent = indent + "\t";
				gotoafter(after, branch, ref result, indent);
				indent = indent.Substring(0, indent.Length - 1);
				indent = indent.Substring(0, indent.Length - 1);

				for (; after2block != (-1); )
				{
					int sv = after2block;
					after2block = myiS._iSis[after2block].after;
					// The last body block returns to c, where _c is decremented again before the
					// next test.
					generatepyfromoneblock(sv, branch, ref indent, ref result, mode, after2block == -1 ? c : after2block);
				}
			}
			else if (id1 == 0x10000000)///variable
			{
				// The name in slot 1 is matched case-insensitively; when no variable matches, no
				// step is written for this block.
				string nomvar = (string)myiS._iSis[c].values[1];
				int k, nb = myiS._iVis.Count;
				for (k = 0; k < nb; k++)
				{
					if (String.Compare(nomvar, myiS._iVis[k].name, StringComparison.OrdinalIgnoreCase) == 0)
						break;
				}
				if (k < nb)
				{
					addcond(c, branch, ref result, ref indent);
					// The variable is written as __k by its position k in _iVis, the same
					// numbering generatevalue uses for variable reporters.
					result = result + indent + "__" + k.ToString();
					result = result + "=";
					generatevalue(c, 3, ref result);
					result = result + "\n";
					gotoafter(after, branch, ref result, indent);
					closecond(ref indent);
				}
			}

		// This device section runs after the generic blocks and is still inside the mode test; its
		// ids do not overlap theirs.
		if (talsaromain.selectedObjects.Count == 1)
		{
			midevice m = talsaromain.selectedObjects[0].GetComponent<midevice>();
			if (m)
			{
				if (m.devicename == "ev3")
				{
					uint id;
					id = myiS._iSis[c].id;
					if (id == 0xE000000)//rightmotorsId
					{
						addcond(c, branch, ref result, ref indent);
						// Slot 1 is the motor port pasted into the name and slot 3 the speed, so
						// port A with a speed of 500 gives mA.run_forever(speed_sp=500).
						result = result + indent + "m" + myiS._iSis[c].values[1] + ".run_forever(speed_sp=";
						generatevalue(c, 3, ref result);
						result = result + ")\n";
						gotoafter(after, branch, ref result, indent);
						closecond(ref indent);
					}
					else if (id == 0xE000001)//leftmotorsanglesId
					{
						addcond(c, branch, ref result, ref indent);
						// Slot 3 gives the speed and slot 5 the relative position, both written as
						// expressions.
						result = result + indent + "m" + myiS._iSis[c].values[1] + ".run_to_rel_pos(speed_sp=";
						generatevalue(c, 3, ref result);
						result = result + ",position_sp=";
						generatevalue(c, 5, ref result);
						result = result + ")\n";
						gotoafter(after, branch, ref result, indent);
						closecond(ref indent);
					}
					else if (id == 0xE000003)//light sensor controlled by two bricks lights
					{
						addcond(c, branch, ref result, ref indent);
						result = result + indent + "leds.set_color(";
						// The side comes from pccvalues[1], where 0 and 1 give 'RIGHT' and 'LEFT',
						// and the colour from pccvalues[3], where 0 to 5 map in order to the six
						// names below.
						switch (myiS._iSis[c].pccvalues[1])
						{
							case 0:
								result = result + "'RIGHT'";
								break;
							case 1:
								result = result + "'LEFT'";
								break;
						}
						result = result + ",";
						switch (myiS._iSis[c].pccvalues[3])
						{
							case 0:
								result = result + "'RED'";
								break;
							case 1:
								result = result + "'GREEN'";
								break;
							case 2:
								result = result + "'YELLOW'";
								break;
							case 3:
								result = result + "'ORANGE'";
								break;
							case 4:
								result = result + "'AMBER'";
								break;
							case 5:
								result = result + "'BLACK'";
								break;
						}
						result = result + ")\n";
						gotoafter(after, branch, ref result, indent);
						closecond(ref indent);
					}

				}
			}
		}
		}

	}
	/// <summary>
	/// This is the C counterpart of generatepyfromoneblock. Only mode 1 produces output.
	/// </summary>
	public void generatecfromoneblock(int c, int branch, ref string indent, ref string result, int mode, int forceafter)
	{
		int after = forceafter;
		if (forceafter == -1)
		{
			after = myiS._iSis[c].after;
		}
		{
			// scratchtoc always passes 1 here, whatever its own mode.
			if (mode == 1) //arduino
			{
				uint id = myiS._iSis[c].id;
                // Unlike the Python generator, no selected-device test is made; generic and device
                // ids are all matched in this one if-else chain.
                if (id == 0x10000000)///variable
                {
                    string nomvar = (string)myiS._iSis[c].values[1];
                    int k, nb = myiS._iVis.Count;
                    for (k = 0; k < nb; k++)
                    {
                        if (String.Compare(nomvar, myiS._iVis[k].name, StringComparison.OrdinalIgnoreCase) == 0)
                            break;
                    }
                    if (k < nb)
                    {
                        addcondc(c, branch, ref result, ref indent);
                        result = result + indent + "__" + k.ToString();
                        result = result + "=";
                        generatecvalue(c, 3, ref result);
                        result = result + ";\n";
                        gotoafterc(after, branch, ref result, indent);
                        closecondc(ref result, ref indent);
                    }
                }
 				else if (id == 0x6000001)
				{
					addcondc(c, branch, ref result, ref indent);
					gotoafterc(after, branch, ref result, indent);
					closecondc(ref result, ref indent);
				}
				else if (id == 0x7000001) //controlwait
				{
					addcondc(c, branch, ref result, ref indent);
					// Only a millisecond form exists, with millis() used as ticks_ms is in Python
					// mode 1; the explicit braces keep the reset and the advance together so both
					// run only after the deadline.
					result = result + indent + "if (_t" + c.ToString() + "==0)\n";
					indent = indent + "\t";
					result = result + indent + "_t" + c.ToString() + "=millis()+(1000*";
					generatecvalue(c, 1, ref result);
					result = result + ");\n";
					indent = indent.Substring(0, indent.Length - 1);
					result = result + indent + "else\n";
					indent = indent + "\t";
					result = result + indent + "if (millis()>=_t" + c.ToString() + ")\n";
					indent = indent + "\t";
					result = result + indent + "{\n";
					result = result + indent + "_t" + c.ToString() + "=0;\n";
					gotoafterc(after, branch, ref result, indent);
					result = result + indent + "}\n";
					indent = indent.Substring(0, indent.Length - 1);
					indent = indent.Substring(0, indent.Length - 1);
					closecondc(ref result, ref indent);

				}
				else if (id == 0x7000002) //controlforever
				{
					int after2block = myiS._iSis[c].after2;
					// With an empty body nothing is written for this block, where the Python
					// generator writes pass.
					if (after2block != -1)
					{
						addcondc(c, branch, ref result, ref indent);
						int ogafter = after2block;
						result = result + indent + "_" + branch.ToString() + "=" + after2block.ToString() + ";\n";
						closecondc(ref result, ref indent);
						for (; after2block != (-1); )
						{
							int nextblock = myiS._iSis[after2block].after;
							generatecfromoneblock(after2block, branch, ref indent, ref result, mode, ((nextblock == -1) ? ogafter : -1));
							after2block = nextblock;
						}
					}
				}
				else if (id == 0x7000003)
				{
					addcondc(c, branch, ref result, ref indent);
					result = result + indent + "if (";
					generatecbvalue(c, 1, ref result);
					result = result + ")\n";

					int after2block = myiS._iSis[c].after2;
					if (after2block != -1)
					{
						indent = indent + "\t";
						result = result + indent + "_" + branch.ToString() + "=" + after2block.ToString() + ";\n";
						indent = indent.Substring(0, indent.Length - 1);
						result = result + indent + "else\n";
						indent = indent + "\t";
						gotoafterc(after, branch, ref result, indent);
						indent = indent.Substring(0, indent.Length - 1);
						closecondc(ref result, ref indent);

						for (; after2block != (-1); )
						{
							int sv = after2block;
							after2block = myiS._iSis[after2block].after;
							int n1 = myiS._iSis[c].after;
							// Successors are chosen as in the Python generator: the next body
							// block, then the if's after link, then the inherited forceafter.
							generatecfromoneblock(sv, branch, ref indent, ref result, mode,
								(after2block == -1) ? ((n1 == -1) ? forceafter : n1) : after2block);
						}
					}

					else
					{
						indent = indent + "\t";
						gotoafterc(after, branch, ref result, indent);
						indent = indent.Substring(0, indent.Length - 1);
						closecondc(ref result, ref indent);
					}
				}
				else if (id == 0x7000004)
				{
					addcondc(c, branch, ref result, ref indent);
					result = result + indent + "if (";
					generatecbvalue(c, 1, ref result);
					result = result + ")\n";
					int after2block = myiS._iSis[c].after2;
					int after3block = myiS._iSis[c].after3;
					indent = indent + "\t";
					if (after2block == -1)
					{
						gotoafterc(after, branch, ref result, indent);
					}
					else
					{
						result = result + indent + "_" + branch.ToString() + "=" + after2block.ToString() + ";\n";
					}
					// Removing and re-adding a tab leaves the indent unchanged, so the else lines
					// up with the if.
					indent = indent.Substring(0, indent.Length - 1);
					indent = indent + "\t";
					result = result + indent + "else\n";
					indent = indent + "\t";
					if (after3block == -1)
					{
						gotoafterc(after, branch, ref result, indent);
					}
					else
					{
						result = result + indent + "_" + branch.ToString() + "=" + after3block.ToString() + ";\n";
					}
					// closecondc writes the brace opened by addcondc and removes one tab; the two
					// removals after it bring the indent back to its level before this step.
					closecondc(ref result, ref indent);
					indent = indent.Substring(0, indent.Length - 1);
					indent = indent.Substring(0, indent.Length - 1);

					for (; after2block != (-1); )
					{
						int sv = after2block;
						after2block = myiS._iSis[after2block].after;
						int n1 = myiS._iSis[c].after;
						generatecfromoneblock(sv, branch, ref indent, ref result, mode,
							(after2block == -1) ? ((n1 == -1) ? forceafter : n1) : after2block);
					}
					for (; after3block != (-1); )
					{
						int sv = after3block;
						after3block = myiS._iSis[after3block].after;
						int n1 = myiS._iSis[c].after;
						generatecfromoneblock(sv, branch, ref indent, ref result, mode,
							(after3block == -1) ? ((n1 == -1) ? forceafter : n1) : after3block);
					}

				}
				else if (id == 0x7000005)
				{
					addcondc(c, branch, ref result, ref indent);
					result = result + indent + "if (";
					generatecbvalue(c, 1, ref result);
					result = result + ")\n";
					indent = indent + "\t";
					gotoafterc(after, branch, ref result, indent);
					indent = indent.Substring(0, indent.Length - 1);
					closecondc(ref result, ref indent);
				}
				else if (id == 0x7000006)
				{
					addcondc(c, branch, ref result, ref indent);
					result = result + indent + "if (!(";
					generatecbvalue(c, 1, ref result);
					result = result + "))\n";
					int after2block = myiS._iSis[c].after2;
					indent = indent + "\t";
					if (after2block == -1)
					{
						gotoafterc(after, branch, ref result, indent);
					}
					else
					{
						result = result + indent + "_" + branch.ToString() + "=" + after2block.ToString() + ";\n";
					}
					indent = indent.Substring(0, indent.Length - 1);
					indent = indent + "\t";
					result = result + indent + "else\n";
					indent = indent + "\t";
					gotoafterc(after, branch, ref result, indent);

					closecondc(ref result, ref indent);
					indent = indent.Substring(0, indent.Length - 1);
					indent = indent.Substring(0, indent.Length - 1);

					for (; after2block != (-1); )
					{
						int sv = after2block;
						after2block = (myiS._iSis[after2block].after);
						// The last body block returns to c so the negated condition is tested
						// again after each pass.
						generatecfromoneblock(sv, branch, ref indent, ref result, mode, after2block == -1 ? c : after2block);
					}
				}
				else if (id == 0x7000007) //controlrepeat
				{
					addcondc(c, branch, ref result, ref indent);
					// _c is loaded only when it is below 0 and then counts down on each visit, as
					// in the Python form, so a count of 3 runs the body three times.
					result = result + indent + "if (_c" + c.ToString() + "<0)\n";
					result = result + indent + "{\n";
					result = result + indent + "\t_c" + c.ToString() + "=";
					generatecvalue(c, 1, ref result);
					result = result + ";\n";
					result = result + indent + "}\n";
					result = result + indent + "_c" + c.ToString() + "=_c" + c.ToString() + "-1;\n";
					result = result + indent + "if (_c" + c.ToString() + ">=0)\n";

					int after2block = myiS._iSis[c].after2;
					indent = indent + "\t";
					if (after2block == -1)
					{
						gotoafterc(after, branch, ref result, indent);
					}
					else
					{
						result = result + indent + "_" + branch.ToString() + "=" + after2block.ToString() + ";\n";
					}
					indent = indent.Substring(0, indent.Length - 1);
					indent = indent + "\t";
					result = result + indent + "else\n";
					indent = indent + "\t";
					gotoafterc(after, branch, ref result, indent);
					closecondc(ref result, ref indent);
					indent = indent.Substring(0, indent.Length - 1);
					indent = indent.Substring(0, indent.Length - 1);

					for (; after2block != (-1); )
					{
						int sv = after2block;
						after2block = myiS._iSis[after2block].after;
						generatecfromoneblock(sv, branch, ref indent, ref result, mode, after2block == -1 ? c : after2block);
					}
				}
				else if (id == 0x20000001) //pinmode
				{
					addcondc(c, branch, ref result, ref indent);
					result = result + indent + "pinMode(";
					// Pin and mode come from pccvalues slots 1 and 3 through generatepcvalue, so
					// both are always written as numbers.
					generatepcvalue(c, 1, ref result);
					result = result + indent + ",";
					generatepcvalue(c, 3, ref result);
					result = result + indent + ");\n";
					gotoafterc(after, branch, ref result, indent);
					closecondc(ref result, ref indent);
				}
				else if (id == 0x20000002) //digitalwrite
				{
					addcondc(c, branch, ref result, ref indent);
					result = result + indent + "digitalWrite(";
					generatepcvalue(c, 1, ref result);
					result = result + indent + ",";
					// The value slot uses generatecbvalue, so a plugged boolean expression is
					// written as C.
					generatecbvalue(c, 3, ref result);
					result = result + indent + ");\n";
					gotoafterc(after, branch, ref result, indent);
					closecondc(ref result, ref indent);

				}
				else if (id == 0x20000006) //analogewrite
				{
					addcondc(c, branch, ref result, ref indent);
					result = result + indent + "analogWrite(";
					// The option index maps to a PWM pin in the order 3, 5, 6, 9, 10, 11.
					switch (myiS._iSis[c].pccvalues[1])
					{
						case 0:
							result = result + "3";
							break;
						case 1:
							result = result + "5";
							break;
						case 2:
							result = result + "6";
							break;
						case 3:
							result = result + "9";
							break;
						case 4:
							result = result + "10";
							break;
						case 5:
							result = result + "11";
							break;
					}
					result = result + indent + ",";
					generatecvalue(c, 3, ref result);
					result = result + indent + ");\n";
					gotoafterc(after, branch, ref result, indent);
					closecondc(ref result, ref indent);
				}
				else if (id == 0xE000009) //showled at color
				{
					addcondc(c, branch, ref result, ref indent);
					// The percent-to-255 scaling is written into the C expression, so it runs on
					// the device; the first argument, 1 here and 2 in the next case, matches
					// LED_POSTION 1 and 2 that getfields writes for the same ids.
					result = result + indent + "rgbled_7.setColor(1,";
					generatecvalue(c, 1, ref result);
					result = result + indent + "*255/100,";
					generatecvalue(c, 3, ref result);
					result = result + indent + "*255/100,";
					generatecvalue(c, 5, ref result);
					result = result + indent + "*255/100);\n";
					result = result + indent + "rgbled_7.show();\n";
					gotoafterc(after, branch, ref result, indent);
					closecondc(ref result, ref indent);
				}
				else if (id == 0xE00000A) //showled at color
				{
					addcondc(c, branch, ref result, ref indent);
					result = result + indent + "rgbled_7.setColor(2,";
					generatecvalue(c, 1, ref result);
					result = result + indent + "*255/100,";
					generatecvalue(c, 3, ref result);
					result = result + indent + "*255/100,";
					generatecvalue(c, 5, ref result);
					result = result + indent + "*255/100);\n";
					result = result + indent + "rgbled_7.show();\n";
					gotoafterc(after, branch, ref result, indent);
					closecondc(ref result, ref indent);
				}
				else if (id == 0xE000008) //mcore set speed
				{
					addcondc(c, branch, ref result, ref indent);
					result = result + indent + "motor_10.run(";
					generatecvalue(c, 1, ref result);
					// Dividing by 100.0 makes the scaling floating-point, so 50 percent gives
					// 127.5 in the generated expression.
					result = result + "/100.0*255);\n";
					// The second motor is driven with the inverted value, so equal inputs turn the
					// robot in the same direction.
					result = result + indent + "motor_9.run(-1*(";
					generatecvalue(c, 3, ref result);
					result = result + "/100.0*255));\n";
					gotoafterc(after, branch, ref result, indent);
					closecondc(ref result, ref indent);
				}
			}
		}
	}

    /// <summary>
    /// Replaces every occurrence of s2. If s3 contains s2, this never ends.
    /// </summary>
    void replace(ref string s1, string s2, string s3)
    {
        while (true)
        {
            // Each pass searches again from the start of the string, so n occurrences cost n scans
            // of the text.
            int t = s1.IndexOf(s2);
            if (t < 0)
                return;
            s1 = s1.Substring(0, t) + s3 + s1.Substring(t + s2.Length);
        }
    }
    /// <summary>
    /// Parses the ipython component's program and lets the command tree write C after the mirtoc
    /// prelude; a parse error is shown through IPY.cout and the method returns null, as it does
    /// when no command is produced.
    /// </summary>
    string pythontoc(MonoBehaviour MB, int mode)
	{
		string result = mirtoc;
		Machine machine = new Machine();
		ipython IPY = GetComponent<ipython>();
		IPY.addpfunctions(ref machine);
		string prog = IPY.prog;
		// The source is rewritten in place by replacecomments and replacekeywords before it
		// reaches the parser.
		ipython.replacecomments(ref prog);
		ipython.replacekeywords(gameObject, ref prog);
		// declaredvars starts empty before the command tree writes its C and is emptied again
		// afterwards, so no names carry over between exports.
		declaredvars = new List<string>();

		PythonSharp.Commands.ICommand command = null;
		try
		{
			PythonSharp.Compiler.Parser parser = new PythonSharp.Compiler.Parser(MB, prog);
			command = parser.CompileCommandList();
		}
		catch (Exception ex) { IPY.cout(ex.Message); return null; }
		result = result + "void setup()\n{\n";
		if (command != null)
		{
			// The whole program is written inside setup, and loop is closed empty.
			command.toc(ref result, this, machine.environment);
		}
		else
		{
			return null;
		}
		result = result + "}\n\nvoid loop()\n{\n}\n";
		declaredvars = new List<string>();
		return result;
	}

	/// <summary>
	/// Rewrites the editor's Python text with plain substring replacements chosen by the first
	/// selected object's catname and devicename, then adds the mirtopy prelude in front. It reads
	/// selectedObjects[0] without a count check, so a selection must exist.
	/// </summary>
	string pythontopython(int mode)
	{
		string result = "";
		result = IPY.pythonprog.text;
		midevice m = talsaromain.selectedObjects[0].GetComponent<midevice>();
		if (m)
		{
            if (m.catname == "Ednex")
            {
                replace(ref result, "import makercoder", "");
            }
            switch (m.devicename)
			{
				case "ev3":
					// Order matters: the position() forms are replaced before the plain motor
					// prefixes, because the prefix rule would otherwise turn them into
					// mA.position() instead of mA.position.
					replace(ref result, "ev3.motorA.position()", "mA.position");
					replace(ref result, "ev3.motorB.position()", "mB.position");
					replace(ref result, "ev3.motorC.position()", "mC.position");
					replace(ref result, "ev3.motorD.position()", "mD.position");

					replace(ref result, "ev3.motorA", "mA");
					replace(ref result, "ev3.motorB", "mB");
					replace(ref result, "ev3.motorC", "mC");
					replace(ref result, "ev3.motorD", "mD");

					replace(ref result, "ev3.ts1.value()", "ts1.value()");
					replace(ref result, "ev3.ts2.value()", "ts2.value()");
					replace(ref result, "ev3.ts3.value()", "ts3.value()");
					replace(ref result, "ev3.ts4.value()", "ts4.value()");
					replace(ref result, "ev3.ir1.value()", "ir1.value()");
					replace(ref result, "ev3.ir2.value()", "ir2.value()");
					replace(ref result, "ev3.ir3.value()", "ir3.value()");
					replace(ref result, "ev3.ir4.value()", "ir4.value()");
					replace(ref result, "ev3.us1.value()", "us1.value()");
					replace(ref result, "ev3.us2.value()", "us2.value()");
					replace(ref result, "ev3.us3.value()", "us3.value()");
					replace(ref result, "ev3.us4.value()", "us4.value()");

					replace(ref result, "ev3.cl1.value(", "cl1.value(");
					replace(ref result, "ev3.cl2.value(", "cl2.value(");
					replace(ref result, "ev3.cl3.value(", "cl3.value(");
					replace(ref result, "ev3.cl4.value(", "cl4.value(");

					// Only the import text is removed, so an empty line remains where it stood.
					replace(ref result, "import ev3", "");

					// These are plain substring replacements, so any word containing "true" or
					// "false" is changed too.
					replace(ref result, "true", "True");
					replace(ref result, "false", "False");

					return mirtopy + result;
				case "Codok":
					replace(ref result, "true", "True");
					replace(ref result, "false", "False");

					replace(ref result, "import codok", "");
					// Each rule keeps the open parenthesis, so the original arguments follow the
					// new name; a left wheel call with argument 50 becomes setspeed(0,50).
					replace(ref result, "codok.leftwheel.setpower(", "setspeed(0,");
					replace(ref result, "codok.rightwheel.setpower(", "setspeed(1,");
					replace(ref result, "codok.distancesensor(", "getussensor01(");
					replace(ref result, "codok.left.islinedetected(", "leftlinesensor(");
					replace(ref result, "codok.right.islinedetected(", "rightlinesensor(");
					replace(ref result, "codok.show(", "display.show(");
					replace(ref result, "codok.clear(", "display.clear(");
					replace(ref result, "codok.scroll(", "display.scroll(");
					return mirtopy + result;
				case "Maqueen":
					replace(ref result, "true", "True");
					replace(ref result, "false", "False");

					replace(ref result, "import maqueen", "");
					replace(ref result, "maqueen.leftwheel.setpower(", "setspeed(0,");
					replace(ref result, "maqueen.rightwheel.setpower(", "setspeed(1,");
					replace(ref result, "maqueen.distancesensor(", "getussensor01(");
					replace(ref result, "maqueen.sleft.islinedetected(", "leftlinesensor(");
					replace(ref result, "maqueen.sright.islinedetected(", "rightlinesensor(");
					replace(ref result, "maqueen.show(", "display.show(");
					replace(ref result, "maqueen.clear(", "display.clear(");
					replace(ref result, "maqueen.scroll(", "display.scroll(");
					// The LED rules append the LED number and a comma, so the original argument
					// becomes the second parameter.
					replace(ref result, "maqueen.rightled.turnlight(", "setfrontled(1,");
					replace(ref result, "maqueen.leftled.turnlight(", "setfrontled(0,");
					replace(ref result, "maqueen.bottomled0.setcolor(", "setrgbled(0,");
					replace(ref result, "maqueen.bottomled1.setcolor(", "setrgbled(1,");
					replace(ref result, "maqueen.bottomled2.setcolor(", "setrgbled(2,");
					replace(ref result, "maqueen.bottomled3.setcolor(", "setrgbled(3,");

					return mirtopy + result;

			}

		}
		// A device with no case, or an object with no midevice, still gets the prelude added in
		// front of the unchanged text.
		return mirtopy + result;
	}

	/// <summary>
	/// Every hat chain becomes part of one C loop() body. Each chain keeps its own state variable
	/// _&lt;hat index&gt;, which starts at the hat itself.
	/// </summary>
	string scratchtoc(int mode)
	{
		int k;
		int n3 = 0;
		int fbs = -1;
		// The first pass only counts type-1 hats; with none, the output is the prelude, the
		// variable declarations and empty setup and loop functions.
		for (k = 0; k < myiS._iSis.Count; k++)
		{
			if (myiS._iSis[k].type == 1)
			{
				if (fbs == -1)
					fbs = k;
				n3++;
			}
		}
		string programtext = "";
		string end = "";
		programtext = mirtoc;
		for (k = 0; k < myiS._iVis.Count; k++)
		{
			// Every variable is declared as a float set to 0 and named __k by its index, whether
			// or not any hats exist.
			programtext = programtext + "float __" + k.ToString() + "=0;\n";
		}
		if (n3 > 0)
		{
			for (k = 0; k < myiS._iSis.Count; k++)
			{
				if (myiS._iSis[k].type == 1)
				{
					// State variables are named after the hat's index, matching the branch
					// argument passed below.
					programtext = programtext + "int _" + k.ToString() + "=" + k.ToString() + ";\n";
				}
				// Each wait block gets its own long deadline _t and each repeat block its own
				// counter _c set to -1, both keyed by block index so different blocks never share
				// state.
				if (myiS._iSis[k].id == 0x7000001) //controlwait
				{
					programtext = programtext + "long _t" + k.ToString() + "=0;\n";
				}
				if (myiS._iSis[k].id == 0x7000007) //controlrepeat
				{
					programtext = programtext + "int _c" + k.ToString() + "=-1;\n";
				}
			}
			programtext = programtext + end + "void setup()\n{\n";
			// Only mode 0 adds this extra line to setup.
			if (mode == 0) /* MBOT CASE */
				programtext = programtext + end + "rgbled_7.fillPixelsBak(0, 2, 1);\n";
			programtext = programtext + "}\n";
			programtext = programtext + end + "void loop()\n{\n";
			// Hats are written in index order; each chain is walked through after links, and each
			// block, including loop and branch blocks that recurse into their bodies, writes one
			// or more guarded steps into loop(). end stays empty as the indent, so the steps start
			// at the left margin.
			for (k = 0; k < myiS._iSis.Count; k++)
			{
				if (myiS._iSis[k].type == 1)
				{
					int c = k;
					for (; c != -1; )
					{
						generatecfromoneblock(c, k, ref end, ref programtext, 1, -1);
						c = (int)(myiS._iSis[c].after);
					}
				}
			}
			programtext = programtext + "}\n";
		}
		else
		{
			programtext = programtext + end + "void setup()\n{\n}\nvoid loop()\n{\n}\n";
		}
		return programtext;
	}

	/// <summary>
	/// Same layout as scratchtoc for Python: globals first, then one while True loop holding every
	/// chain's steps one tab deep. With no hats, the output stops after the prelude and the
	/// variable lines.
	/// </summary>
	string scratchtopython(int mode)
	{
		int k;
		int n3 = 0;
		int fbs = -1;
		for (k = 0; k < myiS._iSis.Count; k++)
		{
			if (myiS._iSis[k].type == 1)
			{
				if (fbs == -1)
					fbs = k;
				n3++;
			}
		}
		string programtext = "";
		string end = "";
		programtext = mirtopy;
		for (k = 0; k < myiS._iVis.Count; k++)
		{
			programtext = programtext + "__" + k.ToString() + "=0\n";
		}
		if (n3 > 0)
		{
			for (k = 0; k < myiS._iSis.Count; k++)
			{
				if (myiS._iSis[k].type == 1)
				{
					programtext = programtext + "_" + k.ToString() + "=" + k.ToString() + "\n";
				}
				if (myiS._iSis[k].id == 0x7000001) //controlwait
				{
					programtext = programtext + "_t" + k.ToString() + "=0\n";
				}
				if (myiS._iSis[k].id == 0x7000007) //controlrepeat
				{
					programtext = programtext + "_c" + k.ToString() + "=-1\n";
				}
			}
			programtext = programtext + "while True:\n";
			end = end + "\t";
			for (k = 0; k < myiS._iSis.Count; k++)
			{
				if (myiS._iSis[k].type == 1)
				{
					int c = k;
					for (; c != -1; )
					{
						// Passing mode + 1 makes modes 0 and 1 pick the tick-based and the
						// clock-based wait code.
						generatepyfromoneblock(c, k, ref end, ref programtext, mode + 1, -1);
						c = (int)(myiS._iSis[c].after);
					}
				}
			}
		}
		return programtext;
	}

	/// <summary>
	/// The array of 41 entries must match the key count used by is_cycle.
	/// </summary>
	private byte[] lastkeystat = new byte[41];
	private int maxmsgqueue = 16;
	private List<string> _pythonprogs = new List<string>();
	////----------------------------------------------------

	////////-------------- hex for microbits ------------

	string hexlify(byte[] ar)
	{
		string s = "";

		for (int k = 0; k < ar.Length; k++)
		{
			if (ar[k] < 16)
				s = s + "0";
			s = s + ar[k].ToString("X");
		}
		return s;
	}

	string scripttohex(string script)
	{
		string result = "";
		// The page is a 4-byte header with the script length, padded to a multiple of 16. An exact
		// multiple still gains a full extra 16 bytes.
		byte[] page = new byte[4 + script.Length + (16 - ((4 + script.Length) % 16))];
		// The marker bytes 'M' and 'P' are followed by the length in little-endian order, so a
		// 300-character script stores 0x2C and then 0x01.
		page[0] = (byte)'M';
		page[1] = (byte)'P';
		// Only 16 bits are stored, but the 8192 limit below keeps the length under that.
		page[2] = (byte)(script.Length & 0xFF);
		page[3] = (byte)((script.Length >> 8) & 255);

		// Each char is stored as its low 8 bits.
		for (int i = 0; i < script.Length; ++i)
			page[4 + i] = (byte)script[i];
		// The size check runs after the page is built and returns an error text instead of
		// records; exportmicrobit then places that text where the script records would go.
		if (page.Length > 8192)
			return "!Code too long";
		// The script sits two 4096-byte pages below the 256 KiB mark.
		uint targetAddr = 256 * 1024 - 2 * 4096;

		// Each record is Intel HEX: count 16, a 16-bit address, type 0, 16 data bytes, then a
		// checksum that makes the byte sum 0 mod 256.
		byte[] rec = new byte[21];
		for (int i = 0; i < page.Length;)
		{
			rec[0] = 16;
			// Only the low 16 bits of targetAddr are written, so the first record's address
			// 0x3E000 appears as the bytes E0 and 00.
			rec[1] = (byte)((targetAddr >> 8) & 0xff);
			rec[2] = (byte)((targetAddr >> 0) & 0xff);
			rec[3] = 0;
			for (int j = 0; j < 16; ++j)
				rec[4 + j] = page[i + j];
			// For example, a byte sum of 0x1A3 gives a checksum of 0x5D, and 0x1A3 plus 0x5D is
			// 0x200, which is 0 mod 256.
			int Cs = 0;
			for (int j = 0; j < 20; ++j)
				Cs += rec[j];
			rec[20] = (byte)((-Cs) & 0xff);
			if (result.Length > 0)
				result += "\n";
			// Records are joined by a bare newline and the text ends with one, while the trailer
			// added in exportmicrobit uses carriage return and newline.
			result = result + ":" + hexlify(rec).ToUpperInvariant();
			i += 16;
			targetAddr += 16;
		}
		result += "\n";
		return result;
	}
	////----------- exporting to hex for microbit --------------
	public static System.Collections.IEnumerator pleaseload1()
	{
		// These coroutines set load1end and load2end when done. Callers should wait for those
		// flags before exporting.
		midevice m = talsaromain.selectedObjects[0].GetComponent<midevice>();
		if (m)
		{
			if ((m.devicename == "Codok") || (m.devicename == "Maqueen"))
			{
				// The file is read synchronously; yield return null only hands control back for
				// one frame before load1end is set. For other devices mpfw keeps whatever it held
				// before, and load1end is still set.
				mpfw = System.IO.File.ReadAllText(Application.streamingAssetsPath + "/mpfw.bytes");
				yield return null;
			}
		}
		load1end = 1;
		yield break;
	}
	public static  System.Collections.IEnumerator pleaseload2()
	{
		// Prelude files are chosen from the first selected object's midevice names and then its
		// msystem internalname; a later match overwrites mirtoc or mirtopy set earlier, and
		// load2end is set even when nothing matched.
		string path = "";
		midevice m = talsaromain.selectedObjects[0].GetComponent<midevice>();
		msystem ms = talsaromain.selectedObjects[0].GetComponent<msystem>();

		if (m)
		{
			if (m.devicename == "ev3")
			{ 
				path = Application.streamingAssetsPath + "/mirpytoev3dev.bytes";
				mirtopy = System.IO.File.ReadAllText(path);
				yield return null;
			}
			if (m.catname=="Arduino")
			{
				switch (m.devicename)
				{
					case "Uno":
						// The editor flag chooses which file fills mirtoc, since pythontoc and
						// scratchtoc both start from that same field.
						if (talsaromain.inpythonedit)
							path = Application.streamingAssetsPath + "/mirpytocarduinouno.bytes";
						else
							path = Application.streamingAssetsPath + "/mirtocarduinouno.bytes";
						break;
				}	
				if (path.Length > 0)
				{
					mirtoc = System.IO.File.ReadAllText(path);
					yield return null;
				}
			}
			switch (m.devicename)
			{
				case "Codok":
					path = Application.streamingAssetsPath + "/mirtopy.bytes";
					if (path.Length > 0)
					{
						mirtopy = System.IO.File.ReadAllText(path);
						yield return null;
					}
					break;
				case "Maqueen":
					path = Application.streamingAssetsPath + "/mirtopymaqueen.bytes";
					if (path.Length > 0)
					{
						mirtopy = System.IO.File.ReadAllText(path);
						yield return null;
					}
					break;
			}
		}
		if (ms)
		{
			switch(ms.internalname)
			{
				case "mbot.mbot":
				case "Mbot":
					if (talsaromain.inpythonedit)
						path = Application.streamingAssetsPath + "/mirpytocmbot.bytes";
					else
						path = Application.streamingAssetsPath + "/mirtocmbot.bytes";

					if (path.Length > 0)
					{
						mirtoc = System.IO.File.ReadAllText(path);
						yield return null;
					}
					break;
			}
		}
		load2end = 1;
		yield break;
	}
	/// <summary>
	/// Modes 0 and 2 export blocks and modes 1 and 3 export Python. Block modes warm up first to
	/// rebuild next links and value tables.
	/// </summary>
	public string exportarduino(MonoBehaviour MB, int mode)
	{
		string result = "";
		if ((mode == 0) || (mode == 2))
		{
			is_warmup(ref myiS);
			// Mode 0 passes 0 to scratchtoc, which adds its extra setup line, and mode 2 passes 1;
			// a mode outside 0 to 3 returns an empty string.
			result = scratchtoc(mode == 0 ? 0 : 1);

		}

		if ((mode == 3) || (mode == 1))
		{
			result = pythontoc(MB,mode == 1 ? 0 : 1);
		}
		return result;
	}
	public string exportev3(int mode)
	{
		// Mode 1 translates the Python text and mode 2 the blocks, whose steps then use the
		// clock-based wait code; any other mode returns an empty string.
		string result = "";
		if (mode == 1)
		{
			result = pythontopython(1);
		}
		if (mode == 2)
		{
			is_warmup(ref myiS);
			result = scratchtopython(1);
		}
		return result;
	}


	public string exportmicropython(int mode)
	{
		// Both modes put the same two lines in front of the generated text, and the result is also
		// copied to the system clipboard, even when it is empty for another mode.
		string result = "";
		if (mode == 0)
		{
			is_warmup(ref myiS);
			result = "from ThirdParty.robocar import Robocar\nrobo = Robocar()\n" + scratchtopython(0);
		}
		if (mode == 1)
		{
			result = "from ThirdParty.robocar import Robocar\nrobo = Robocar()\n" + pythontopython(0);
		}
		string clipripop = result;
		GUIUtility.systemCopyBuffer = clipripop;
		return result;
	}

	public string exportmicrobit(int mode)
	{
		// Blocks use the tick-based wait code through scratchtopython(0); a mode outside 0 to 3
		// leaves the script empty and still builds hex holding only the header page.
		string pysc = "";
		if ((mode == 0) || (mode == 1))
		{
			is_warmup(ref myiS);
			pysc = scratchtopython(0);
		}
		if ((mode == 2) || (mode == 3))
		{
			pysc = pythontopython(0);
		}
		if ((mode == 1)||(mode==3))
		    return pysc;

		// The output is the loaded firmware text, then the script records, then the fixed trailer
		// records. mpfw must already be loaded by pleaseload1.
		string script_hex = scripttohex(pysc);
		string endhex = ":020000041000EA\r\n" + ":1010C0007CB0EE17FFFFFFFF0A0000000000E30006\r\n" + ":0C10D000FFFFFFFF2D6D0300000000007B\r\n:0400000500018E2147\r\n:00000001FF\r\n";
		string result = mpfw + script_hex + endhex;
		return result;
	}

	/// mblocks 5

	public  string exportmblock5()
	{
		// Builds the project text by joining the fixed header, the variables object, each
		// non-variable block from generateoneblock and the fixed footer; ids are drawn once per
		// block and per variable so that references from arg, arg2 and generateoneblock all
		// resolve through the same index lists.
		string result = mblock5header1;
		List<string> blkstringid = new List<string>();
		List<string> varsstringid = new List<string>();

		int c;
		for (c = 0; c < myiS._iSis.Count; c++)
		{
			// Block and variable ids are random 16-character strings, so each export produces
			// different ids.
			blkstringid.Add(randomstring());
		}
		for (c = 0; c < myiS._iVis.Count; c++)
		{
			varsstringid.Add(randomstring());
		}
		result = result + getvariables(varsstringid);
		result = result + mblock5header2;

		// This local bool shadows the field first that run sets, so that field is not changed
		// here; it only decides whether a comma goes before the next block.
		bool first = true;
		for (c = 0; c < myiS._iSis.Count; c++)
		{
            // Variable reporter blocks are skipped, since arg writes them inline.
            if (((myiS._iSis[c].id > 0x10000000)&&(myiS._iSis[c].id<0x20000000))==false) // excluding variables
			{
				if (first == false)
				{
					result = result + (",");
				}
				generateoneblock(c, ref result, blkstringid , varsstringid);
				first = false;
			}

		}

		result = result + (mblock5footer);

		return result;
	}

	/// <summary>
	/// The header ends by opening the first target's variables object, and mblock5header2 closes it
	/// and opens the blocks object of the last target, so the blocks written between them belong to
	/// that target.
	/// </summary>
	private string mblock5header1 = "{\"targets\":[{\"isStage\":true,\"name\":\"Stage\",\"variables\":{";
	private string mblock5header2 = "},\"lists\":{},\"broadcasts\":{},\"blocks\":{},\"comments\":{},\"currentCostume\":0,\"costumes\":[{\"assetId\":\"cd21514d0531fdffb22204e0ec5ed84a\",\"name\":\"backdrop1\",\"md5ext\":\"cd21514d0531fdffb22204e0ec5ed84a.svg\",\"dataFormat\":\"svg\",\"rotationCenterX\":240,\"rotationCenterY\":180}],\"sounds\":[{\"assetId\":\"83a9787d4cb6f3b7632b4ddfebf74367\",\"name\":\"pop\",\"dataFormat\":\"wav\",\"format\":\"\",\"rate\":48000,\"sampleCount\":1123,\"md5ext\":\"83a9787d4cb6f3b7632b4ddfebf74367.wav\"}],\"volume\":100,\"layerOrder\":0,\"tempo\":60,\"videoTransparency\":50,\"videoState\":\"off\",\"textToSpeechLanguage\":null},{\"isStage\":false,\"name\":\"Panda\",\"variables\":{},\"lists\":{},\"broadcasts\":{},\"blocks\":{},\"comments\":{},\"currentCostume\":0,\"costumes\":[{\"assetId\":\"11111111111111111111111111111111\",\"name\":\"costume1\",\"bitmapResolution\":1,\"md5ext\":\"11111111111111111111111111111111.svg\",\"dataFormat\":\"svg\",\"rotationCenterX\":60,\"rotationCenterY\":60},{\"assetId\":\"22222222222222222222222222222222\",\"name\":\"costume2\",\"bitmapResolution\":1,\"md5ext\":\"22222222222222222222222222222222.svg\",\"dataFormat\":\"svg\",\"rotationCenterX\":60,\"rotationCenterY\":60}],\"sounds\":[{\"assetId\":\"83c36d806dc92327b9e7049a565c6bff\",\"name\":\"meow\",\"dataFormat\":\"wav\",\"format\":\"\",\"rate\":48000,\"sampleCount\":40681,\"md5ext\":\"83c36d806dc92327b9e7049a565c6bff.wav\"}],\"volume\":100,\"layerOrder\":1,\"visible\":true,\"x\":0,\"y\":0,\"size\":100,\"direction\":90,\"draggable\":false,\"rotationStyle\":\"all around\"},{\"isStage\":false,\"name\":\"mcore\",\"variables\":{},\"lists\":{},\"broadcasts\":{},\"blocks\":{";
	/// <summary>
	/// The footer closes that blocks object and the project, and lists the one extension whose
	/// prefix the device opcodes use.
	/// </summary>
	private string mblock5footer = "},\"comments\":{},\"currentCostume\":0,\"costumes\":[{\"assetId\":\"06d70cb3d65abe36615f0d51e08c3404\",\"name\":\"mcore\",\"bitmapResolution\":1,\"md5ext\":\"06d70cb3d65abe36615f0d51e08c3404.svg\",\"dataFormat\":\"svg\",\"rotationCenterX\":47,\"rotationCenterY\":55}],\"sounds\":[],\"volume\":100,\"layerOrder\":2,\"visible\":false,\"x\":0,\"y\":0,\"size\":100,\"direction\":90,\"draggable\":false,\"rotationStyle\":\"all around\"}],\"monitors\":[],\"extensions\":[\"mcore.mcore\"],\"meta\":{\"semver\":\"3.0.0\",\"vm\":\"0.7.0-202001062029\",\"agent\":\"Mozilla/5.0 (Windows NT 10.0; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) mBlock/5.2.0 Chrome/69.0.3497.128 Electron/4.2.9 Safari/537.36\"}}";
	
}
