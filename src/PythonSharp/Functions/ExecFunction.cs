/*
 * Compiles its first argument as a command list and runs it to completion in the caller's context,
 * so assignments land in that scope. Only the first argument is used. exec always returns null,
 * including when nothing was compiled.
 */
using PythonSharp.Compiler;
using PythonSharp.Exceptions;
using PythonSharp.Language;
using System.Collections.Generic;
using UnityEngine;

namespace PythonSharp.Functions
{
  public class ExecFunction : IFunction
  {
    public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string,object> namedArguments)
    {
			int count = arguments == null? 0: arguments.Count;
      if (count == 0)
      {
				throw new TypeError("exec expected at least 1 argument, got 0");
      }
      if (!(arguments[0] is string))
      {
				throw new TypeError("exec() arg 1 must be a string, bytes or code object");
      }
			Parser parser = new Parser(MB, (string)arguments[0]);
      PythonSharp.Commands.ICommand command = parser.CompileCommandList();
      if (command == null)
      {
        return null;
      }
      // Execute receives null where the other built-ins pass a MonoBehaviour.
      System.Collections.IEnumerator steps = command.Execute(null, context);
      // Each MoveNext advances execution by one step. Draining the enumerator here runs every step
      // before exec returns, instead of handing steps back to the caller.
      while (steps.MoveNext()) { }
      return null;
    }
  }
}
