/*
 * Returns a scope object rather than a value from it. When isglobal was set at construction, it
 * returns the calling context's GlobalContext; otherwise it returns the calling context itself.
 * The stored name is used only in the error message, and any positional argument is rejected.
 */
using PythonSharp.Exceptions;
using PythonSharp.Language;
using System.Collections.Generic;
using UnityEngine;

namespace PythonSharp.Functions
{
  public class ContextFunction : IFunction
  {
    private string name;
    private bool isglobal;

    public ContextFunction(string name, bool isglobal)
    {
			this.isglobal=isglobal;
      this.name = name;
			
    }
		
		public bool IsGlobal{get{ return  isglobal;}}
		
    public string Name
    {
      get { return name; }
    }

    public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string,object> namedArguments)
    {
			int count = arguments == null? 0: arguments.Count;
      if (count != 0)
      {
				throw new TypeError(string.Format("{0}() takes no arguments ({1} given)", this.name, count));
      }
			// Named arguments are not checked, so they are ignored.
			if (isglobal) return context.GlobalContext;
      return context;
    }
  }
}
