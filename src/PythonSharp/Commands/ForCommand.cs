/*
 * for loop: the iterable is evaluated once and made into an indexed list, and each item is
 * assigned to the loop name before one turn of the body. The ended flag that turn sets on break or
 * return stops the loop. Translation to C accepts only range with one or two arguments.
 */
using System.Collections;
using System.Collections.Generic;
using PythonSharp.Exceptions;
using PythonSharp.Expressions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// for name in a list (range gives one), a string or another sequence; like while, each turn
    /// ends with a frame's wait when the run may wait.
    /// </summary>
    public class ForCommand : Command
    {
        string name;
        IExpression expression;
        ICommand body;

        public ForCommand(string name, IExpression expression, ICommand body)
        {
            this.name = name;
            this.expression = expression;
            this.body = body;
        }

        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            setline(context);
            bool[] ended = new bool[1];
            object value = expression.Evaluate(MB, context);
            // A value that is already an IList is walked by index as it is; any other IEnumerable
            // is copied into a new list first; anything else is a TypeError.
            IList items = value as IList;
            if (items == null && value is IEnumerable)
            {
                List<object> list = new List<object>();
                foreach (object item in (IEnumerable)value)
                {
                    // A string's items are chars; ToString makes each one a one-character string,
                    // so iterating "ab" gives "a" then "b".
                    list.Add(value is string ? item.ToString() : item);
                }
                items = list;
            }
            if (items == null)
            {
                throw new TypeError(string.Format("'{0}' object is not iterable", Types.GetTypeName(value)));
            }
            // items.Count is read on every turn, so if the body changes the length of the list
            // being iterated, the loop follows the new length.
            for (int i = 0; i < items.Count; i++)
            {
                // Set again on each turn, because the body's statements have moved the current
                // line.
                setline(context);
                assign(context, name, items[i]);
                IEnumerator steps = turn(body, MB, context, ended);
                while (steps.MoveNext())
                {
                    yield return steps.Current;
                }
                if (ended[0])
                {
                    yield break;
                }
            }
        }

        // Only a count goes to C: for name in range(stop) or range(start, stop).
        public override void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            CallExpression range = expression as CallExpression;
            if (range == null || range.Name != "range" || range.arguments.Count < 1 || range.arguments.Count > 2)
            {
                throw new SyntaxError(string.Format("line {0}: only 'for' over range() can be translated to C", line + 1));
            }
            // Example: range(2, 5) gives start 2 and stop 5, so the C is for (i.d=2;i.d<5;i.d++);
            // range(5) starts at 0. A step argument was refused above.
            string start = range.arguments.Count == 2 ? tostring(range.arguments[0], MB, context) : "0";
            string stop = tostring(range.arguments[range.arguments.Count - 1], MB, context);
            declare(ref ccode, name);
            ccode += "for (" + name + ".d=" + start + ";" + name + ".d<" + stop + ";" + name + ".d++)\n{\n";
            body.toc(ref ccode, MB, context);
            ccode += "}\n";
        }
    }
}
