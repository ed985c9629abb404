/*
 * Assignment: the right side goes through evaluate, yielding any waits, and the value is stored
 * with assign, which writes to the global scope when the name was declared global. In C, the first
 * assignment of a name declares it as a pv variable, and the value goes to its d field.
 */
using System.Collections;
using PythonSharp.Expressions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// name = expression, in the current scope unless the name was declared global.
    /// </summary>
    public class SetCommand : Command
    {
        string name;
        IExpression expression;

        public SetCommand(string name, IExpression expression)
        {
            this.name = name;
            this.expression = expression;
        }

        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            setline(context);
            object[] result = new object[1];
            IEnumerator steps = evaluate(expression, MB, context, result);
            while (steps.MoveNext())
            {
                yield return steps.Current;
            }
            // This runs after all the waits, so the name keeps its old value while input() or
            // time.sleep is pending.
            assign(context, name, result[0]);
        }

        public override void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            declare(ref ccode, name);
            ccode += name + ".d=" + tostring(expression, MB, context) + ";\n";
        }
    }
}
