/*
 * Wraps System.Math for the math module, provided ModuleUtilities.mathloaded is set. Each function
 * takes exactly one positional argument and converts it through ToString() and double.TryParse.
 * Input that fails to parse is silently treated as 0, so math_sqrt("abc") returns 0.0.
 * Trigonometric functions work in radians and return doubles. Names not listed here return null.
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
	public class MathFunction : IFunction
	{
		Machine machine;

		public MathFunction(Machine machine)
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
			// math library
			if (!ModuleUtilities.mathloaded)
			{
				// The check runs before the name is examined, so every math call fails until the
				// module is imported.
				throw new TypeError("no math module imported");
			}
			switch (name)
			{
				case "math_atan":
					if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("math.atan expected 1 argument, got 0");
					}
					double x=0;
					// Going through text means a bool argument, whose text is "True", fails to
					// parse and becomes 0.
					double.TryParse(arguments[0].ToString(), out x);
					return Math.Atan(x);
				case "math_acos":
					if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("math.acos expected 1 argument, got 0");
					}
					double y=0;
					double.TryParse(arguments[0].ToString(), out y);
					// Math.Acos returns NaN outside -1..1, so math_acos(2) gives NaN rather than
					// an error.
					return Math.Acos(y);
				case "math_asin":
					if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("math.asin expected 1 argument, got 0");
					}
					double a = 0;
					double.TryParse(arguments[0].ToString(), out a);
					// Math.Asin also returns NaN outside -1..1.
					return Math.Asin(a);
				case "math_tan":
					if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("math.tan expected 1 argument, got 0");
					}
					double b = 0;
					double.TryParse(arguments[0].ToString(), out b);
					// Math.Tan near an odd multiple of pi/2 returns very large values instead of
					// failing.
					return Math.Tan(b);
				case "math_cos":
					if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("math.cos expected 1 argument, got 0");
					}
					double c = 0;
					double.TryParse(arguments[0].ToString(), out c);
					return Math.Cos(c);
				case "math_sin":
					if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("math.sin expected 1 argument, got 0");
					}
					double d = 0;
					double.TryParse(arguments[0].ToString(), out d);
					return Math.Sin(d);
				case "math_sqrt":
					if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("math.sqrt expected 1 argument, got 0");
					}
					double e = 0;
					double.TryParse(arguments[0].ToString(), out e);
					// A negative input gives NaN; for example, math_sqrt(-4) returns NaN.
					return Math.Sqrt(e);

			}

			return null;
		}
	}
}
