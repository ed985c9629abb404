/*
 * Expression statement: the expression goes through evaluate, so a call of a defined function,
 * time.sleep or input() can yield its waits, and the value left in the one-slot result array is
 * discarded. In C, the expression's translation is followed by a semicolon.
 */
using System.Collections;
using PythonSharp.Expressions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// An expression as a statement, mostly a call; its value is dropped.
    /// </summary>
    public class ExpressionCommand : Command
    {
        IExpression expression;

        public ExpressionCommand(IExpression expression)
        {
            this.expression = expression;
        }

        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            setline(context);
            IEnumerator steps = evaluate(expression, MB, context, new object[1]);
            while (steps.MoveNext())
            {
                yield return steps.Current;
            }
        }

        public override void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            expression.toc(ref ccode, MB, context);
            ccode += ";\n";
        }
    }
}
