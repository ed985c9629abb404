/*
 * return: the optional expression goes through evaluate, so its waits are yielded; the value, null
 * when there is no expression, is stored as the scope's returnvalue, and the returning signal then
 * stops the blocks and loops up to the function's runner. With no toc, a return makes the C
 * translation throw a SyntaxError.
 */
using System.Collections;
using PythonSharp.Expressions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// return [expression]: leaves the value in the function's scope, which DefinedFunction reads.
    /// </summary>
    public class ReturnCommand : Command
    {
        IExpression expression;

        public ReturnCommand(IExpression expression)
        {
            this.expression = expression;
        }

        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            setline(context);
            object[] result = new object[1];
            if (expression != null)
            {
                IEnumerator steps = evaluate(expression, MB, context, result);
                while (steps.MoveNext())
                {
                    yield return steps.Current;
                }
            }
            ((Context)context).returnvalue = result[0];
            ((Context)context).signal = Context.returning;
        }
    }
}
