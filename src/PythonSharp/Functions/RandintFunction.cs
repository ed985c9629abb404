/*
 * Serves random.randint, refusing to run until the random module's flag is set, and returns an int
 * between its two positional arguments, both ends included.
 */
using PythonSharp.Exceptions;
using PythonSharp.Language;
using PythonSharp.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace PythonSharp.Functions
{
	public class RandintFunction : IFunction
	{
		Machine machine;

		public RandintFunction(Machine machine)
		{
			this.machine = machine;
		}

		// random.randint(a, b): an int from a to b, both included.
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
			// Named arguments are refused; both bounds go through Numbers.ToInteger, which
			// truncates floats.
			if (arguments == null || arguments.Count != 2 || (namedArguments != null && namedArguments.Count != 0))
			{
				throw new TypeError("random.randint expected 2 arguments");
			}
			// Unity's integer Random.Range leaves out its upper bound, hence the +1: randint(1, 6)
			// calls Range(1, 7).
			return UnityEngine.Random.Range(Numbers.ToInteger(arguments[0]), Numbers.ToInteger(arguments[1]) + 1);
		}
	}
}
