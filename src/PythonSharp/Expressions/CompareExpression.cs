/*
 * Evaluates a chain of comparisons that the parser collects into parallel lists. There is one more
 * operand than there are operators, and operator i joins operand i with operand i+1. Evaluate runs
 * the chain left to right and stops at the first comparison that fails. toc writes the chain as C
 * comparisons joined with &&.
 */
using System.Collections.Generic;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    /// <summary>
    /// A chain of comparisons, as a &lt; b &lt;= c: true when each holds; it stops at the first
    /// that does not.
    /// </summary>
    public class CompareExpression : IExpression
    {
        IList<string> operators;
        IList<IExpression> operands;

        public CompareExpression(IList<string> operators, IList<IExpression> operands)
        {
            this.operators = operators;
            this.operands = operands;
        }

        public object Evaluate(MonoBehaviour MB, IContext context)
        {
            // Each operand is evaluated at most once; the right value is carried over as the next
            // left value. For 1 < 3 < 2, 1 < 3 holds, 3 < 2 fails, and the result is false.
            object left = operands[0].Evaluate(MB, context);
            for (int i = 0; i < operators.Count; i++)
            {
                object right = operands[i + 1].Evaluate(MB, context);
                if (!Operators.Compare(operators[i], left, right))
                {
                    return false;
                }
                // Carrying the value over means a shared middle operand is not evaluated a second
                // time.
                left = right;
            }
            return true;
        }

        // a < b <= c gives (a<b&&b<=c).
        public void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            ccode += "(";
            for (int i = 0; i < operators.Count; i++)
            {
                if (i > 0)
                {
                    ccode += "&&";
                }
                // In the C text a middle operand appears twice, so "a < b <= c" becomes
                // "(a<b&&b<=c)".
                operands[i].toc(ref ccode, MB, context);
                ccode += operators[i];
                operands[i + 1].toc(ref ccode, MB, context);
            }
            ccode += ")";
        }
    }
}
