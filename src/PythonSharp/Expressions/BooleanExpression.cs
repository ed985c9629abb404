using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    /// <summary>
    /// "or" and "and": the right operand is evaluated only when the left one does not decide,
    /// and the value is the operand that decided.
    /// </summary>
    public class BooleanExpression : IExpression
    {
        bool isor;
        IExpression left;
        IExpression right;

        public BooleanExpression(bool isor, IExpression left, IExpression right)
        {
            this.isor = isor;
            this.left = left;
            this.right = right;
        }

        public object Evaluate(MonoBehaviour MB, IContext context)
        {
            object value = left.Evaluate(MB, context);
            if (Operators.IsTrue(value) == isor)
            {
                return value;
            }
            return right.Evaluate(MB, context);
        }

        public void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            ccode += "(";
            left.toc(ref ccode, MB, context);
            ccode += isor ? "||" : "&&";
            right.toc(ref ccode, MB, context);
            ccode += ")";
        }
    }
}
