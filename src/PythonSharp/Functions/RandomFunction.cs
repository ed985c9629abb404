/*
 * Returns a random float from UnityEngine.Random.Range(0f, 1f), whose float overload can return
 * both 0 and 1. Every call requires ModuleUtilities.randomloaded to be set and accepts no
 * arguments. The name is not checked, so any function routed here gets a random value.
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
	public class RandomFunction : IFunction
	{
		Machine machine;

		public RandomFunction(Machine machine)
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
			if (!ModuleUtilities.randomloaded)
			{
				throw new TypeError("no random module imported");
			}
			if (arguments != null && arguments.Count != 0 || (namedArguments != null && namedArguments.Count != 0))
			{
				throw new TypeError("random.random expected no arguments");
			}
			// The result is a float, not a double like the math functions return, so it carries
			// single precision.
			return (float)UnityEngine.Random.Range(0f,1f);
			
		}
	}
}
