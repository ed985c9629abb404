/*
 * Returns the argument's GetHashCode() as its id, and 0 for None. Objects that compare equal and
 * override GetHashCode, such as two equal strings, therefore get the same id.
 */
using PythonSharp.Exceptions;
using PythonSharp.Language;
using System.Collections.Generic;
using UnityEngine;

namespace PythonSharp.Functions
{
  public class IdFunction : IFunction
  {
    public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string,object> namedArguments)
    {
				int count = arguments == null? 0: arguments.Count;
      if (count != 1)
      {
				throw new TypeError(string.Format("id() takes exactly one argument ({0} given)", count));
      }
      object arg = arguments[0];
      if (arg == null)
      {
        return 0;
      }
			return arg.GetHashCode();
    }
  }
}
