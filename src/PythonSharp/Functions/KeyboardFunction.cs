/*
 * Handles the keyboard module's key query. Every call first requires
 * ModuleUtilities.keyboardloaded to be set. Then keyboard_is_pressed maps a key name to Unity's
 * Input.GetKey, which reports whether that key is held during the current frame. Any other
 * function name routed here returns null.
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
	public class KeyboardFunction : IFunction
	{
		Machine machine;

		public KeyboardFunction(Machine machine)
		{
			this.machine = machine;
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
			// This check comes before the name is examined, so even an unknown name throws while
			// the module is not imported.
			if (!ModuleUtilities.keyboardloaded)
			{
				throw new TypeError("no keyboard module imported");
			}

			// keyboard modlue
			if (name == "keyboard_is_pressed")
			{
					// Exactly one positional argument is allowed, and any named argument is
					// rejected.
					if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("keyboard_is_pressed expected 1 argument");
					}
				// ToUpper makes key names case-insensitive, so "a" and "A" both test KeyCode.A,
				// and "up" tests UpArrow.
				switch (arguments[0].ToString().ToUpper())
				{
					case "A":
						return Input.GetKey(KeyCode.A);
					case "B":
						return Input.GetKey(KeyCode.B);
					case "C":
						return Input.GetKey(KeyCode.C);
					case "D":
						return Input.GetKey(KeyCode.D);
					case "E":
						return Input.GetKey(KeyCode.E);
					case "F":
						return Input.GetKey(KeyCode.F);
					case "G":
						return Input.GetKey(KeyCode.G);
					case "H":
						return Input.GetKey(KeyCode.H);
					case "I":
						return Input.GetKey(KeyCode.I);
					case "J":
						return Input.GetKey(KeyCode.J);
					case "K":
						return Input.GetKey(KeyCode.K);
					case "L":
						return Input.GetKey(KeyCode.L);
					case "M":
						return Input.GetKey(KeyCode.M);
					case "N":
						return Input.GetKey(KeyCode.N);
					case "O":
						return Input.GetKey(KeyCode.O);
					case "P":
						return Input.GetKey(KeyCode.P);
					case "Q":
						return Input.GetKey(KeyCode.Q);
					case "R":
						return Input.GetKey(KeyCode.R);
					case "S":
						return Input.GetKey(KeyCode.S);
					case "T":
						return Input.GetKey(KeyCode.T);
					case "U":
						return Input.GetKey(KeyCode.U);
					case "V":
						return Input.GetKey(KeyCode.V);
					case "W":
						return Input.GetKey(KeyCode.W);
					case "X":
						return Input.GetKey(KeyCode.X);
					case "Y":
						return Input.GetKey(KeyCode.Y);
					case "Z":
						return Input.GetKey(KeyCode.Z);
					case "0":
						// Each digit reports true when either its keypad key or its top-row key is
						// held.
						return Input.GetKey(KeyCode.Keypad0) || Input.GetKey(KeyCode.Alpha0);
					case "1":
						return Input.GetKey(KeyCode.Keypad1) || Input.GetKey(KeyCode.Alpha1);
					case "2":
						return Input.GetKey(KeyCode.Keypad2) || Input.GetKey(KeyCode.Alpha2);
					case "3":
						return Input.GetKey(KeyCode.Keypad3) || Input.GetKey(KeyCode.Alpha3);
					case "4":
						return Input.GetKey(KeyCode.Keypad4) || Input.GetKey(KeyCode.Alpha4);
					case "5":
						return Input.GetKey(KeyCode.Keypad5) || Input.GetKey(KeyCode.Alpha5);
					case "6":
						return Input.GetKey(KeyCode.Keypad6) || Input.GetKey(KeyCode.Alpha6);
					case "7":
						return Input.GetKey(KeyCode.Keypad7) || Input.GetKey(KeyCode.Alpha7);
					case "8":
						return Input.GetKey(KeyCode.Keypad8) || Input.GetKey(KeyCode.Alpha8);
					case "9":
						return Input.GetKey(KeyCode.Keypad9) || Input.GetKey(KeyCode.Alpha9);
					// The four arrow keys are reached by their direction names, not by KeyCode
					// names.
					case "UP":
						return Input.GetKey(KeyCode.UpArrow);
					case "DOWN":
						return Input.GetKey(KeyCode.DownArrow);
					case "RIGHT":
						return Input.GetKey(KeyCode.RightArrow);
					case "LEFT":
						return Input.GetKey(KeyCode.LeftArrow);
				// Names not listed above, such as "SPACE" or "F1", raise a TypeError instead of
				// returning false.
				default:
						throw new TypeError("keyboard_is_pressed invalid argument");
				}

					
			}
			return null;
		}
	}
}
