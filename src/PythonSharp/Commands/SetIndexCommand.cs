/*
 * Indexed assignment: the right side is evaluated first, with its waits, and only then the target
 * and the index; Operators.SetIndex stores the value. There is no C form, so translating it throws
 * a SyntaxError.
 */
using System.Collections;
using PythonSharp.Expressions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// target[index] = expression.
    /// </summary>
    public class SetIndexCommand : Command
    {
        IndexedExpression target;
        IExpression expression;

        public SetIndexCommand(IndexedExpression target, IExpression expression)
        {
            this.target = target;
            this.expression = expression;
        }

        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            setline(context);
            object[] result = new object[1];
            IEnumerator steps = evaluate(expression, MB, context, result);
            while (steps.MoveNext())
            {
                yield return steps.Current;
            }
            object list = target.target.Evaluate(MB, context);
            Operators.SetIndex(list, target.index.Evaluate(MB, context), result[0]);
        }
    }
}
