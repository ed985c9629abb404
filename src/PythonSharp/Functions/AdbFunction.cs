/*
 * Runs the adb_* script built-ins, chosen by name. They read and write public static fields by
 * reflection, using type and field names given as strings. They read the calling object's position
 * and rotation, and keep a static string variable store. They also build the talsarodeviceeditor
 * lists of categories, blocks and block items. Each add call appends to several parallel lists in
 * step and returns the new entry's index. Item calls take a block index as their first argument,
 * so a block must be added before its items. Cases that break, and unknown names, fall through to
 * return null.
 */
using PythonSharp.Exceptions;
using PythonSharp.Language;
using System.Collections.Generic;
using UnityEngine;
using PythonSharp.Compiler;
using PythonSharp.Commands;
using PythonSharp.Expressions;
using System.Collections;
using UnityEngine.Animations;
using UnityEngine.Audio;
using System.Runtime.ExceptionServices;
using UnityEngine.Networking;
using PythonSharp.Utilities;
using UnityEngine.UI;
using System;

namespace PythonSharp.Functions
{
	public class AdbFunction : IFunction
	{
		Machine machine;
		/// <summary>
		/// Static, so one store is shared by every instance and every script, and it keeps its
		/// contents between runs. Keys and values are both stored as strings.
		/// </summary>
		public static Dictionary<string, string> gvarp = new Dictionary<string, string>();

		public AdbFunction(Machine machine)
		{
			this.machine = machine;
		}

		/// <summary>
		/// Shifts the angle by whole turns until it lies in -180..180. For example, 270 becomes -90
		/// and 540 becomes 180, while 180 and -180 are left unchanged.
		/// </summary>
		double normalizedangle(double a)
		{
			while (a < -180) a = 360 + a;
			while (a > 180) a = -360 + a;
			return a;
		}

		public object Apply
		(
			string                      name,
			MonoBehaviour               MB,
			IContext                 context,
			IList<object>            arguments,
			IDictionary<string,object> namedArguments
		)
		{
			// The branches for custwritevar, readprop with an unlisted property, and writevar end
			// in break, so the caller receives null.
			switch (name)
			{
				case "adb_custreadvar":
					{
						// Type.GetType returns null for a name it cannot resolve, and GetField
						// returns null for a missing public static field. Either one makes the
						// next member access throw instead of raising a TypeError.
						System.Type UT = Type.GetType(arguments[0].ToString());
						System.Reflection.FieldInfo field = UT.GetField(arguments[1].ToString(), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
						// The field is static, so GetValue takes no instance.
						return field.GetValue(null);
					}
				case "adb_custwritevar":
					{
						System.Type UT = Type.GetType(arguments[0].ToString());
						System.Reflection.FieldInfo field = UT.GetField(arguments[1].ToString(), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
						// Only bool, string and float fields get a conversion below. A field of
						// any other type is left unchanged without an error.
						System.Type FT = field.FieldType;

						if (FT == typeof(bool))
						{
							bool b = false;
							// The match is exact and case-sensitive. Only the text "1" or "true"
							// sets true, so "True" or "yes" writes false.
							if (arguments[2].ToString() == "1" || arguments[2].ToString() == "true") b = true;
							field.SetValue(null, b);

						}
						if (FT == typeof(string))
						{
							field.SetValue(null, talsaromain.tolanguagespecific2(arguments[2].ToString()));
						}

						if (FT == typeof(float))
						{
							float f = 0.0f;
							// If parsing fails, f stays 0, so unparsable text writes 0.0.
							float.TryParse(arguments[2].ToString(), out f);
							field.SetValue(null, f);
						}

						break;
					}
				case "adb_readprop":
					switch (arguments[0].ToString())
					{
						case "posx":
							// Positions are scaled down by 10, so a world x of 25 is returned as
							// 2.5 (a float).
							return MB.gameObject.transform.position.x / 10f;
						case "posy":
							return MB.gameObject.transform.position.y / 10f;
						case "posz":
							return MB.gameObject.transform.position.z / 10f;
						case "rotx":
							// eulerAngles run from 0 to 360, and normalizedangle maps them to a
							// signed double. For example, 350 is returned as -10.
							return normalizedangle((double)MB.gameObject.transform.rotation.eulerAngles.x);
						case "roty":
							return normalizedangle((double)MB.gameObject.transform.rotation.eulerAngles.y);
						case "rotz":
							return normalizedangle((double)MB.gameObject.transform.rotation.eulerAngles.z);
					}
					break;


				case "adb_isvarexist":
					{
						// Exactly one positional argument is allowed, and any named argument is
						// rejected.
						if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
						{
							throw new TypeError("adb.varexist expected 1 argument");
						}
						string res;
						// Only the key's presence counts; the stored value is ignored.
						if (gvarp.TryGetValue(arguments[0].ToString(), out res))
						{
							return true;
						}
						else {
							return false;
						}

					}
				case "adb_readvar":
					{
						if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
						{
							throw new TypeError("adb.readvar expected 1 argument");
						}
						string res;
						// A stored value that parses as a number comes back as a double, so "3"
						// returns 3.0, while "abc" comes back as the string. A missing key returns
						// the int 0, not null.
						if (gvarp.TryGetValue(arguments[0].ToString(), out res))
						{
							double val;
							if (double.TryParse(res, out val))
							{
								return val;
							}
							else {
								return res;
							}
						}
						else {
							return 0;
						}

					}
				case "adb_writevar":
					if (arguments == null || arguments.Count != 2 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("adb.writevar expected 2 argument");
					}
					// The value is stored as its ToString() text and replaces any earlier value
					// under the same key. Writing 3.5 stores "3.5", which readvar later returns as
					// 3.5.
					gvarp[arguments[0].ToString()] = arguments[1].ToString();
					break;

				// GUI builder ADB dialog - category, dashboard, block
				case "adb_addcat":
					{
						if (arguments == null || (((arguments.Count != 1) && (arguments.Count != 2)) || (namedArguments != null && namedArguments.Count != 0)))
						{
							throw new TypeError("adb.addcat expected 1 or 2 arguments");
						}
						// catlist and catcol are appended together, so each category's colour sits
						// at the same index as its name.
						talsarodeviceeditor.catlist.Add(talsaromain.tolanguagespecific2(arguments[0].ToString()));
						uint col = 0xffff;
						// The colour is a hex string parsed in base 16, so "ff0000" gives
						// 16711680; without it the colour is 0xffff. Text that isn't valid hex
						// makes Convert throw.
						if (arguments.Count == 2) col = System.Convert.ToUInt32(arguments[1].ToString(), 16);
						talsarodeviceeditor.catcol.Add(col);

						// This index is what later code uses to refer to the new category.
						return talsarodeviceeditor.catlist.Count -1;
					}
				case "adb_addregularblk":
					{
						if (arguments == null || (((arguments.Count != 1) && (arguments.Count != 2) && arguments.Count != 3) || (namedArguments != null && namedArguments.Count != 0)))
						{
							throw new TypeError("adb.addregularblk expected 1, 2 or 3 arguments");
						}
						// (int) unboxes the argument, so it must arrive as a boxed int; a double
						// or a string throws InvalidCastException. blklist, blktype, blkbkcol and
						// blktxcol are each appended once per block, which keeps them
						// index-aligned.
						talsarodeviceeditor.blklist.Add((int)arguments[0]);
						// Type code 0 marks this block kind; the value-block cases below use 1 and
						// 2.
						talsarodeviceeditor.blktype.Add(0);

						uint col = 0x0;
						uint bkcol = 0xff00ff;
						// The second argument sets the background colour (default 0xff00ff) and
						// the third sets the text colour (default 0). Both are hex strings.
						if (arguments.Count >= 2) bkcol = System.Convert.ToUInt32(arguments[1].ToString(), 16);
						if (arguments.Count >= 3) col = System.Convert.ToUInt32(arguments[2].ToString(), 16);
						talsarodeviceeditor.blkbkcol.Add(bkcol);
						talsarodeviceeditor.blktxcol.Add(col);

						// Returns the block's index, which the item functions expect as their
						// first argument.
						return talsarodeviceeditor.blklist.Count -1;
					}

				case "adb_addvalueblk":
					{
						if (arguments == null || (((arguments.Count != 1) && (arguments.Count != 2) && arguments.Count != 3) || (namedArguments != null && namedArguments.Count != 0)))
						{
							throw new TypeError("adb.addvalueblk expected 1, 2 or 3 arguments");
						}
						talsarodeviceeditor.blklist.Add((int)arguments[0]);
						// Same layout as adb_addregularblk, but with type code 1.
						talsarodeviceeditor.blktype.Add(1);

						uint col = 0x0;
						uint bkcol = 0xff00ff;
						if (arguments.Count >= 2) bkcol = System.Convert.ToUInt32(arguments[1].ToString(), 16);
						if (arguments.Count >= 3) col = System.Convert.ToUInt32(arguments[2].ToString(), 16);
						talsarodeviceeditor.blkbkcol.Add(bkcol);
						talsarodeviceeditor.blktxcol.Add(col);

						return talsarodeviceeditor.blklist.Count -1;
					}
				case "adb_addbvalueblk":
					{
						if (arguments == null || (((arguments.Count != 1) && (arguments.Count != 2) && arguments.Count != 3) || (namedArguments != null && namedArguments.Count != 0)))
						{
							throw new TypeError("adb.addbvalueblk expected 1, 2 or 3 arguments");
						}
						talsarodeviceeditor.blklist.Add((int)arguments[0]);
						// Same layout as adb_addregularblk, but with type code 2.
						talsarodeviceeditor.blktype.Add(2);

						uint col = 0x0;
						uint bkcol = 0xff00ff;
						if (arguments.Count >= 2) bkcol = System.Convert.ToUInt32(arguments[1].ToString(), 16);
						if (arguments.Count >= 3) col = System.Convert.ToUInt32(arguments[2].ToString(), 16);
						talsarodeviceeditor.blkbkcol.Add(bkcol);
						talsarodeviceeditor.blktxcol.Add(col);

						return talsarodeviceeditor.blklist.Count -1;
					}

				// add block items
				// first arguments must be blk index
				case "adb_addstring":
						if (arguments == null || arguments.Count != 2 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("adb.addstring expected 2 arguments");
					}
					// itemblk and itemlist grow in pairs, so item i belongs to the block whose
					// index is itemblk[i].
					talsarodeviceeditor.itemblk.Add((int)arguments[0]);
					talsarodeviceeditor.itemlist.Add(talsaromain.tolanguagespecific2(arguments[1].ToString()));
					return  talsarodeviceeditor.itemlist.Count -1;
				case "adb_addvalue":
					if (arguments == null || arguments.Count != 2 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("adb.addvalue expected 2 arguments");
					}
					talsarodeviceeditor.itemblk.Add((int)arguments[0]);
					// A value item is stored as marker text, so addvalue(0, "5") stores "{V:5}".
					// The value is not passed through tolanguagespecific2.
					talsarodeviceeditor.itemlist.Add("{V:"+arguments[1].ToString()+"}");
					return talsarodeviceeditor.itemlist.Count -1;
				case "adb_addbvalue":
					if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("adb.addbvalue expect 1 argument");
					}
					talsarodeviceeditor.itemblk.Add((int)arguments[0]);
					// This marker carries no text; the block index is the only argument.
					talsarodeviceeditor.itemlist.Add("{B}");
					return talsarodeviceeditor.itemlist.Count -1;
				case "adb_addoption":
					if (arguments == null || arguments.Count != 3 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("adb.addoption expected 3 arguments");
					}
					talsarodeviceeditor.itemblk.Add((int)arguments[0]);
					// An option is stored as "{V[" + label + "]:" + value + "}", and both parts
					// are passed through tolanguagespecific2 first.
					talsarodeviceeditor.itemlist.Add("{V["+talsaromain.tolanguagespecific2(arguments[1].ToString())+"]:"+talsaromain.tolanguagespecific2(arguments[2].ToString())+"}");
					return talsarodeviceeditor.itemlist.Count-1;



			}
			// Reached by unknown names and by every branch that breaks.
			return null;
		}

	}
}
