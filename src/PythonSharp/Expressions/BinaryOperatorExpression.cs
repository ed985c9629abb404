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
            object value = left.Evaluate(MB, context);
            return Operators.Binary(op, value, right.Evaluate(MB, context));
        }
    }
}
