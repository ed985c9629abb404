/*
 * Evaluates target[index] by evaluating the target first and then the index, and passing both to
 * Operators.GetIndex, which accepts strings and lists and counts a negative index from the end.
 */
using PythonSharp.Exceptions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    /// <summary>
    /// An item of a list or a string: target[index].
    /// </summary>
    public class IndexedExpression : IExpression
    {
        public IExpression target;
        public IExpression index;

        public IndexedExpression(IExpression target, IExpression index)
        {
            this.target = target;
            this.index = index;
        }

        public object Evaluate(MonoBehaviour MB, IContext context)
        {
            object value = target.Evaluate(MB, context);
            return Operators.GetIndex(value, index.Evaluate(MB, context));
        }

        public void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            // Any expression that indexes cannot be translated to C, so a translation that meets
            // one stops here with a SyntaxError.
            throw new SyntaxError("lists can't be translated to C");
        }
    }
}
