/*
 * Runs functions written with def. Run binds the arguments into a new scope whose parent is the
 * global scope, then steps the body's enumerator and passes on each value it yields, so a
 * coroutine caller can wait on it. Apply drains that same enumerator at once and drops whatever is
 * yielded. The return value comes back through result[0], because an iterator method cannot have
 * ref or out parameters; the body leaves it in the scope's returnvalue.
 */
using System.Collections;
using System.Collections.Generic;
using PythonSharp.Commands;
using PythonSharp.Exceptions;
using UnityEngine;

namespace PythonSharp.Language
{
    /// <summary>
    /// A function written with def: its parameters, the values of the defaults of the last ones,
    /// and its body, run in a new scope under the global one.
    /// </summary>
    public class DefinedFunction : IFunction
    {
        string name;
        IList<string> parameters;
        IList<object> defaults;
        ICommand body;
        IContext global;

        public DefinedFunction(string name, IList<string> parameters, IList<object> defaults, ICommand body, IContext global)
        {
            this.name = name;
            this.parameters = parameters;
            this.defaults = defaults;
            this.body = body;
            this.global = global;
        }

        // Called from an expression: the body is run through, nothing waits.
        public object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string, object> namedArguments)
        {
            object[] result = new object[1];
            IEnumerator steps = Run(MB, arguments, namedArguments, result, true);
            while (steps.MoveNext())
            {
            }
            return result[0];
        }

        // The steps of a call; the returned value is left in result[0]. The caller's line is
        // current again after it.
        public IEnumerator Run(MonoBehaviour MB, IList<object> arguments, IDictionary<string, object> namedArguments, object[] result, bool runthrough)
        {
            // Since this is an iterator, none of this runs before the first MoveNext, so argument
            // errors surface there rather than when Run is called.
            int count = arguments == null ? 0 : arguments.Count;
            if (count > parameters.Count)
            {
                throw new TypeError(string.Format("{0}() takes {1} positional arguments but {2} were given", name, parameters.Count, count));
            }
            Context local = new Context(global);
            local.runthrough = runthrough;
            // Each parameter takes its positional argument first, then a named argument, then a
            // default. Defaults belong to the last parameters: with parameters (a, b, c) and one
            // default, only c has one, read from defaults[2 - 3 + 1] = defaults[0].
            for (int i = 0; i < parameters.Count; i++)
            {
                object value;
                if (i < count)
                {
                    local.SetValue(parameters[i], arguments[i]);
                }
                else if (namedArguments != null && namedArguments.TryGetValue(parameters[i], out value))
                {
                    local.SetValue(parameters[i], value);
                }
                else if (i >= parameters.Count - defaults.Count)
                {
                    local.SetValue(parameters[i], defaults[i - parameters.Count + defaults.Count]);
                }
                else
                {
                    throw new TypeError(string.Format("{0}() missing required argument: '{1}'", name, parameters[i]));
                }
            }
            // Named arguments are checked against the parameter names only after binding, so an
            // unknown keyword is reported even when every parameter was filled.
            if (namedArguments != null)
            {
                foreach (string key in namedArguments.Keys)
                {
                    if (!parameters.Contains(key))
                    {
                        throw new TypeError(string.Format("{0}() got an unexpected keyword argument '{1}'", name, key));
                    }
                }
            }
            // The current line lives in the global scope, which is cast to Context to reach it;
            // the body moves that line as it runs, so it is saved here first.
            Context machine = (Context)global.GlobalContext;
            int line = machine.currentexecutedline;
            IEnumerator steps = body.Execute(MB, local);
            while (steps.MoveNext())
            {
                yield return steps.Current;
            }
            machine.currentexecutedline = line;
            result[0] = local.returnvalue;
        }
    }
}
