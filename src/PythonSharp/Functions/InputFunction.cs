/*
 * Takes no arguments and reads nothing itself: input() immediately returns the fixed text
 * "$#$input" as its value. The Machine passed to the constructor is stored but not used in Apply.
 * Any positional or named argument raises a TypeError.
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

namespace PythonSharp.Functions
{
	public class InputFunction : IFunction
	{
		Machine machine;

		public InputFunction(Machine machine)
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
			// input()
			if (arguments != null && arguments.Count != 0 || (namedArguments != null && namedArguments.Count != 0))
			{
				throw new TypeError("input expect no argument");
			}
			// The same text is returned on every call, whatever state the program is in.
			return "$#$input";
		}
	}
}
