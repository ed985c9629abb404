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
            Context scope = (Context)context;
            while (true)
            {
                setline(context);
                if (!Operators.IsTrue(condition.Evaluate(MB, context)))
                {
                    yield break;
                }
                IEnumerator steps = body.Execute(MB, context);
                while (steps.MoveNext())
                {
                    yield return steps.Current;
                }
                if (scope.signal == Context.breaking)
                {
                    scope.signal = 0;
                    yield break;
                }
                if (scope.signal == Context.returning)
                {
                    yield break;
                }
                scope.signal = 0;
                if (waits(context))
                {
                    yield return null;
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
