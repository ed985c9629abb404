/*
 * Returns the names visible on a target. With no argument, it returns the calling context's names,
 * sorted ordinally. With an IValues argument, it returns that object's names, sorted. Any other
 * object is handed to ObjectUtilities.GetNames, whose order is whatever that method produces.
 */
using PythonSharp.Exceptions;
using PythonSharp.Language;
using PythonSharp.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PythonSharp.Functions
{
  public class DirFunction : IFunction
  {
    public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string,object> namedArguments)
    {
				int count = arguments == null? 0: arguments.Count;
      if (count > 1)
      {
        throw new TypeError(string.Format("dir expected at most 1 argument, got {0}", count));
      }
			// With no argument the context itself is used; otherwise the as-cast gives null for
			// objects that don't implement IValues.
			IValues values = count == 0? context: arguments[0] as IValues;
      if (count == 0 || values != null)
      {
				return values.GetNames().OrderBy(s => s).ToList();
      }
      return ObjectUtilities.GetNames(arguments[0]);
    }
  }
}
