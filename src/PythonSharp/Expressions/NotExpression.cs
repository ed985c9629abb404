/*
 * Logical not: Evaluate applies Python truthiness through Operators.IsTrue and returns a bool, so
 * not [] is True; toc wraps the operand's C text in "!(" and ")" so that ! covers all of it.
 */
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    public class NotExpression : IExpression
    {
        IExpression expression;

        public NotExpression(IExpression expression)
        {
            this.expression = expression;
        }

        public object Evaluate(MonoBehaviour MB, IContext context)
        {
            return !Operators.IsTrue(expression.Evaluate(MB, context));
        }

        public void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            ccode += "!(";
            expression.toc(ref ccode, MB, context);
            ccode += ")";
        }
    }
}
