/*
 * Evaluate hands the operand to Operators.Negate, which keeps integers integral and gives doubles
 * for other numbers; toc wraps the operand's C text in "(-" and ")".
 */
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    /// <summary>
    /// The unary minus.
    /// </summary>
    public class NegateExpression : IExpression
    {
        IExpression expression;

        public NegateExpression(IExpression expression)
        {
            this.expression = expression;
        }

        public object Evaluate(MonoBehaviour MB, IContext context)
        {
            return Operators.Negate(expression.Evaluate(MB, context));
        }

        public void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            // The parentheses keep the negated operand a single term within the surrounding C
            // text.
            ccode += "(-";
            expression.toc(ref ccode, MB, context);
            ccode += ")";
        }
    }
}
