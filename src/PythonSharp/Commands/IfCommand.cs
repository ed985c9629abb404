/*
 * if statement: the conditions are tested in order, and testing stops at the first true one, whose
 * body runs; with none true, the else body runs, or nothing when there is no else. The chosen
 * body's steps are passed through, so its waits and its signals reach the enclosing loop.
 */
using System.Collections;
using System.Collections.Generic;
using PythonSharp.Expressions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// if, its elif branches and its else: the body of the first true condition runs.
    /// </summary>
    public class IfCommand : Command
    {
        IList<IExpression> conditions;
        IList<ICommand> bodies;
        ICommand otherwise;

        public IfCommand(IList<IExpression> conditions, IList<ICommand> bodies, ICommand otherwise)
        {
            this.conditions = conditions;
            this.bodies = bodies;
            this.otherwise = otherwise;
        }

        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            setline(context);
            // The else body is the default choice; it stays null when there is no else.
            ICommand body = otherwise;
            for (int i = 0; i < conditions.Count; i++)
            {
                // Conditions use Evaluate, not evaluate, so a call in a condition runs straight
                // through and cannot wait.
                if (Operators.IsTrue(conditions[i].Evaluate(MB, context)))
                {
                    body = bodies[i];
                    break;
                }
            }
            if (body != null)
            {
                IEnumerator steps = body.Execute(MB, context);
                while (steps.MoveNext())
                {
                    yield return steps.Current;
                }
            }
        }

        public override void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            for (int i = 0; i < conditions.Count; i++)
            {
                // The first condition opens an if and each later one an else if, so if/elif/else
                // maps onto if/else if/else in C.
                ccode += (i == 0 ? "if (" : "else if (") + tostring(conditions[i], MB, context) + ")\n{\n";
                bodies[i].toc(ref ccode, MB, context);
                ccode += "}\n";
            }
            if (otherwise != null)
            {
                ccode += "else\n{\n";
                otherwise.toc(ref ccode, MB, context);
                ccode += "}\n";
            }
        }
    }
}
