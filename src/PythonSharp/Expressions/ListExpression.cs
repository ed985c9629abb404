/*
 * Builds a fresh List<object> on each evaluation, evaluating the items left to right, so changing
 * a list made by one run leaves the next run's list untouched; there is no C translation.
 */
using PythonSharp.Exceptions;
using System.Collections.Generic;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    /// <summary>
    /// A list display, [a, b, c]: a new list each time.
    /// </summary>
    public class ListExpression : IExpression
    {
        IList<IExpression> items;

        public ListExpression(IList<IExpression> items)
        {
            this.items = items;
        }

        public object Evaluate(MonoBehaviour MB, IContext context)
        {
            List<object> list = new List<object>();
            foreach (IExpression item in items)
            {
                list.Add(item.Evaluate(MB, context));
            }
            return list;
        }

        public void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            // As with indexing, a list display cannot be written as C text.
            throw new SyntaxError("lists can't be translated to C");
        }
    }
}
