using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    /// <summary>
    /// A literal: a number, a string, True, False or None.
    /// </summary>
    public class ConstantExpression : IExpression
    {
        object value;

        public ConstantExpression(object value)
        {
            this.value = value;
        }

        public object Evaluate(MonoBehaviour MB, IContext context)
        {
            return value;
        }
    }
}
