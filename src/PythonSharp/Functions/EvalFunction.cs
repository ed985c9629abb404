/*
 * Compiles its first argument as a single expression and evaluates it in the caller's context, so
 * names resolve in the caller's scope. Only the first argument is used; further positional or
 * named arguments are ignored. A compile that yields no expression returns null.
 */
using PythonSharp.Compiler;
using PythonSharp.Exceptions;
using PythonSharp.Language;
using System.Collections.Generic;
using UnityEngine;

namespace PythonSharp.Functions
{
  public class EvalFunction : IFunction
  {
    public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string,object> namedArguments)
    {
				int count = arguments == null? 0: arguments.Count;
      if (count == 0)
      {
				throw new TypeError("eval expected at least 1 argument, got 0");
      }
      if (!(arguments[0] is string))
      {
				throw new TypeError("eval() arg 1 must be a string, bytes or code object");
      }
			// The parser is given the calling MonoBehaviour, and the same MB is passed to
			// Evaluate.
			Parser parser = new Parser(MB, (string)arguments[0]);
      PythonSharp.Expressions.IExpression expression = parser.CompileExpression();
      if (expression == null)
      {
        return null;
      }
      return expression.Evaluate(MB, context);
    }
  }
}
