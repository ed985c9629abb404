/*
 * Builds range() eagerly, as an ordinary List<object> of boxed ints.
 */
using PythonSharp.Exceptions;
using PythonSharp.Language;
using System.Collections.Generic;
using UnityEngine;

namespace PythonSharp.Functions
{
  public class RangeFunction : IFunction
  {
    // range(stop), range(start, stop) or range(start, stop, step), as a list of ints.
    public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string,object> namedArguments)
    {
			int count = arguments == null? 0: arguments.Count;
      if (count == 0 || count > 3)
      {
				throw new TypeError(string.Format("range expected 1 to 3 arguments, got {0}", count));
      }
			// With one argument, that argument is the stop and start is 0; otherwise the first two
			// are start and stop.
			int start = count == 1 ? 0 : Numbers.ToInteger(arguments[0]);
			int stop = Numbers.ToInteger(arguments[count == 1 ? 0 : 1]);
			int step = count == 3 ? Numbers.ToInteger(arguments[2]) : 1;
      if (step == 0)
      {
				throw new TypeError("range() arg 3 must not be zero");
      }
			List<object> values = new List<object>();
			// The test follows the sign of step: range(10, 0, -3) gives 10, 7, 4, 1, and a start
			// already past stop gives an empty list.
			for (int i = start; step > 0 ? i < stop : i > stop; i += step)
			{
				values.Add(i);
			}
      return values;
    }
  }
}
