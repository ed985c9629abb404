/*
 * Holds one arithmetic operator and its two operand expressions. The parser builds it for + - * /
 * // % **, and also for augmented assignments. Evaluate hands the two values to Operators.Binary.
 * toc writes the same operation as C source text.
 */
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    /// <summary>
    /// An arithmetic operation: + - * / // % **.
    /// </summary>
    public class BinaryOperatorExpression : IExpression
    {
        string op;
        IExpression left;
        IExpression right;

        public BinaryOperatorExpression(string op, IExpression left, IExpression right)
        {
            this.op = op;
            this.left = left;
            this.right = right;
        }

        public object Evaluate(MonoBehaviour MB, IContext context)
        {
            // The left operand is evaluated before the right one.
            object value = left.Evaluate(MB, context);
            return Operators.Binary(op, value, right.Evaluate(MB, context));
        }

        public void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            // The operands are rendered into separate strings first, so that they can go inside a
            // C function call as well as around an infix operator.
            string a = "";
            string b = "";
            left.toc(ref a, MB, context);
            right.toc(ref b, MB, context);
            switch (op)
            {
                // "//", "%" and "**" have no C operator, so they become floor(a/b), fmod(a,b) and
                // pow(a,b); every other operator gives "(a+b)" in parentheses.
                case "//":
                    ccode += "floor(" + a + "/" + b + ")";
                    break;
                case "%":
                    ccode += "fmod(" + a + "," + b + ")";
                    break;
                case "**":
                    ccode += "pow(" + a + "," + b + ")";
                    break;
                default:
                    ccode += "(" + a + op + b + ")";
                    break;
            }
        }
    }
}
