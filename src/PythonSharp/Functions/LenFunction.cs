/*
 * Returns a length by checking the argument's shape in order. An IList gives its Count, a string
 * gives its character count, and any other ICollection gives its Count. Every other value raises a
 * TypeError naming its type.
 */
using PythonSharp.Exceptions;
using PythonSharp.Language;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PythonSharp.Functions
{
  public class LenFunction : IFunction
  {
    public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string,object> namedArguments)
    {
			int count = arguments == null? 0: arguments.Count;
      if (count != 1)
      {
				throw new TypeError(string.Format("len() takes exactly one argument ({0} given)", count));
      }
      object arg = arguments[0];
      IList list = arg as IList;
      if (list != null)
      {
        // Lists and arrays both implement IList, so each is answered here.
        return list.Count;
      }
       string s = arg as string;
      if (s != null)
      {
        return s.Length;
      }
      // Catches collections that aren't lists, such as dictionaries implementing the non-generic
      // ICollection.
      ICollection collection = arg as ICollection;
      if (collection != null)
      {
        return collection.Count;
      }
      throw new TypeError(string.Format("object of type '{0}' has no len()", Types.GetTypeName(arg)));
    }
  }
}
