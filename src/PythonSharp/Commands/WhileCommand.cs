/*
 * while loop: the condition is tested before each turn, and turn runs the body, setting ended on
 * break or return, which ends the loop. In C, the condition's translation becomes a C while around
 * the translated body.
 */
using System.Collections;
using PythonSharp.Expressions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// while: when the run may wait, each turn ends with a frame's wait, so that a loop polling a
    /// sensor leaves the simulation running.
    /// </summary>
    public class WhileCommand : Command
    {
        IExpression condition;
        ICommand body;

        public WhileCommand(IExpression condition, ICommand body)
        {
            this.condition = condition;
            this.body = body;
        }

        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            bool[] ended = new bool[1];
            while (true)
            {
                // The current line goes back to the while on each turn, so it shows the condition
                // being tested.
                setline(context);
                // Evaluated straight through with Evaluate; a call in the condition cannot wait.
                if (!Operators.IsTrue(condition.Evaluate(MB, context)))
                {
                    yield break;
                }
                IEnumerator steps = turn(body, MB, context, ended);
                while (steps.MoveNext())
                {
                    yield return steps.Current;
                }
                if (ended[0])
                {
                    yield break;
                }
            }
        }

        public override void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            ccode += "while (" + tostring(condition, MB, context) + ")\n{\n";
            body.toc(ref ccode, MB, context);
            ccode += "}\n";
        }
    }
}
