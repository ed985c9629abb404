/*
 * Stops the ipython component that sits with msystem on the calling object's GameObject. An
 * optional argument is converted to an integer and then discarded, so it only has to be
 * convertible. If either component is missing, nothing stops and null is still returned.
 */
using PythonSharp.Exceptions;
using PythonSharp.Language;
using System.Collections.Generic;
using UnityEngine;

namespace PythonSharp.Functions
{
  public class ExitFunction : IFunction {
    public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string,object> namedArguments)
    {
			int count = arguments == null? 0: arguments.Count;
      if (count > 1)
      {
				throw new TypeError(string.Format("range expected at most 1 argument, got {0}", count));
      }
      if (count > 0)
      {
        // The result is unused; the call only makes a non-integer argument fail.
        Numbers.ToInteger(arguments[0]);
      }
			msystem MS=MB.gameObject.GetComponent<msystem>();
			if (MS)
			{
				ipython IPY=MS.GetComponent<ipython>();
				if (IPY)
				{
					IPY.stop();
				}
			}
      return null;
    }
  }
}
