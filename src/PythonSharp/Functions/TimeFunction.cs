/*
 * Serves time.sleep and time.clock from a single instance, telling them apart by the flat name the
 * call arrives under.
 */
using PythonSharp.Exceptions;
using PythonSharp.Language;
using System.Collections.Generic;
using UnityEngine;

namespace PythonSharp.Functions
{
	public class TimeFunction : IFunction
	{
		Machine machine;

		public TimeFunction(Machine machine)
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
			// Any other name falls through to return null.
			switch (name)
			{
				// The wait is handed to the statement, which yields it; a program stepped by
				// hand does not wait.
				case "time_sleep":
					if (arguments == null || arguments.Count != 1 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("time.sleep expected 1 argument");
					}
					if (machine.environment.nocoroutine)
					{
						return null;
					}
					// System.Convert takes any numeric argument here, so sleep(2) waits 2f
					// seconds.
					return new WaitForSeconds(System.Convert.ToSingle(arguments[0]));
				// The simulation's time in seconds.
				case "time_clock":
					if (arguments != null && arguments.Count != 0 || (namedArguments != null && namedArguments.Count != 0))
					{
						throw new TypeError("time.clock expected no arguments");
					}
					// Time.time is a float; widening it to double lets it reach the program as a
					// Python float.
					return (double)Time.time;
			}
			return null;
		}
	}
}
