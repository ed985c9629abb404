/*
 * Prints Python-style. Positional arguments are converted with ValueUtilities.AsPrintString and
 * joined with sep, which defaults to one space. Each output goes to iseditor.cout and, when the
 * calling GameObject has an msystem, to its mini console, which is opened first. When end is
 * given, the joined line is written without a newline and then end plus a newline is written
 * separately. So print("a", "b", end="!") outputs "a b" then "!\n", and end="" still ends the
 * output with a newline.
 */
using PythonSharp.Language;
using PythonSharp.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PythonSharp.Functions
{
  public class PrintFunction : IFunction
  {
		Machine machine;

		public PrintFunction(Machine machine)
		{
			this.machine = machine;
		}

    void outstr(MonoBehaviour MB, string s)
    {
			iseditor.cout(s);
      msystem MS=MB.gameObject.GetComponent<msystem>();
			if (MS)
			{
        MS.openminiconsole();
				MS.printminiconsole(s);
			}
    }

    public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string,object> namedArguments)
    {
			// Named values are cast with (string), so a non-string sep or end throws
			// InvalidCastException.
			string sep = namedArguments != null && namedArguments.ContainsKey("sep") ? (string)namedArguments["sep"] : " ";
			string end = namedArguments != null && namedArguments.ContainsKey("end") ? (string)namedArguments["end"] : null;
		
			if (arguments != null)
			{
				int i = 0;
				string line = "";
				foreach (object arg in arguments)
				{
					if (i > 0)
					{
						line += sep;
					}
					line += ValueUtilities.AsPrintString(arg);
					i++;
				}
				// Every call writes the console twice when end is set: once for the line and once
				// for end.
				outstr(MB, end != null ? line : line+"\n");
			}
			if (end != null)
			{
				outstr(MB, end+"\n");
			}
			return null;
    }
  }
}
