using System.Collections;
using PythonSharp.Exceptions;
using PythonSharp.Expressions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// A statement at its line, with what the statements share: marking the line being executed,
    /// knowing whether the run may wait (coroutine mode), and evaluating the expression that the
    /// statement receives.
    /// </summary>
    public abstract class Command : ICommand
    {
        // The statement's line, counted from 0.
        public int line;

        public abstract IEnumerator Execute(MonoBehaviour MB, IContext context);

        // A statement with no C form stops the translation; the sender shows the message.
        public virtual void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            throw new SyntaxError(string.Format("line {0}: this statement can't be translated to C", line + 1));
        }

        // A variable is declared once, before setup(), by its first assignment: a Python name
        // lives in the whole program, whatever block sets it first.
        protected static void declare(ref string ccode, string name)
        {
            if (interpretor.declaredvars.Contains(name))
            {
                return;
            }
            interpretor.declaredvars.Add(name);
            ccode = ccode.Insert(ccode.LastIndexOf("void setup()"), "pv " + name + ";\n");
        }

        // The C of an expression, on its own.
        protected static string tostring(IExpression expression, MonoBehaviour MB, IContext context)
        {
            string c = "";
            expression.toc(ref c, MB, context);
            return c;
        }

        protected void setline(IContext context)
        {
            ((Context)context.GlobalContext).currentexecutedline = line;
        }

        // False when the program is stepped by hand, or in a function called from within an
        // expression, which is run through.
        protected static bool waits(IContext context)
        {
            return !((Context)context.GlobalContext).nocoroutine && !((Context)context).runthrough;
        }

        protected static void assign(IContext context, string name, object value)
        {
            (((Context)context).globalnames.Contains(name) ? context.GlobalContext : context).SetValue(name, value);
        }

        // One turn of a loop: the body's steps; a break or a return ends the loop (ended[0]),
        // otherwise the turn ends with a frame's wait when the run may wait.
        protected static IEnumerator turn(ICommand body, MonoBehaviour MB, IContext context, bool[] ended)
        {
            Context scope = (Context)context;
            IEnumerator steps = body.Execute(MB, context);
            while (steps.MoveNext())
            {
                yield return steps.Current;
            }
            if (scope.signal == Context.breaking)
            {
                scope.signal = 0;
                ended[0] = true;
                yield break;
            }
            if (scope.signal == Context.returning)
            {
                ended[0] = true;
                yield break;
            }
            scope.signal = 0;
            if (waits(context))
            {
                yield return null;
            }
        }

        // Evaluates the statement's expression into result[0]. When the run may wait, a call of
        // a defined function runs its body as steps of this statement, the wait of time.sleep is
        // yielded, and input() waits for the line typed in the console (interpretor.Update).
        protected static IEnumerator evaluate(IExpression expression, MonoBehaviour MB, IContext context, object[] result)
        {
            bool wait = waits(context);
            CallExpression call = expression as CallExpression;
            if (call == null || !wait)
            {
                result[0] = expression.Evaluate(MB, context);
            }
            else
            {
                object function = call.function.Evaluate(MB, context);
                DefinedFunction defined = function as DefinedFunction;
                if (defined == null)
                {
                    result[0] = call.Apply(function, MB, context);
                }
                else
                {
                    IEnumerator steps = defined.Run(MB, call.Arguments(MB, context), call.NamedArguments(MB, context), result, false);
                    while (steps.MoveNext())
                    {
                        yield return steps.Current;
                    }
                }
            }
            if (result[0] is WaitForSeconds)
            {
                if (wait)
                {
                    yield return result[0];
                }
                result[0] = null;
            }
            else if ("$#$input".Equals(result[0]))
            {
                result[0] = "";
                if (wait)
                {
                    interpretor.inputstring = "";
                    interpretor.ebi = false;
                    while (!interpretor.ebi)
                    {
                        yield return null;
                    }
                    result[0] = interpretor.inputstring;
                    interpretor.inputstring = null;
                }
            }
        }
    }
}
