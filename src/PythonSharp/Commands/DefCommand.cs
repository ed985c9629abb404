/*
 * def statement: when executed, it evaluates each default expression in the current scope and
 * binds a DefinedFunction, holding those values, the body and the global scope, under the name, in
 * the global scope when the name was declared global. The defaults use Evaluate, not evaluate, so
 * a call in a default cannot wait. With no toc of its own, a def makes the C translation throw a
 * SyntaxError.
 */
using System.Collections;
using System.Collections.Generic;
using PythonSharp.Expressions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// def: binds the name to a DefinedFunction; the defaults are evaluated here, once.
    /// </summary>
    public class DefCommand : Command
    {
        string name;
        IList<string> parameters;
        IList<IExpression> defaults;
        ICommand body;

        public DefCommand(string name, IList<string> parameters, IList<IExpression> defaults, ICommand body)
        {
            this.name = name;
            this.parameters = parameters;
            this.defaults = defaults;
            this.body = body;
        }

        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            setline(context);
            List<object> values = new List<object>();
            foreach (IExpression expression in defaults)
            {
                values.Add(expression.Evaluate(MB, context));
            }
            assign(context, name, new DefinedFunction(name, parameters, values, body, context.GlobalContext));
            yield break;
        }
    }
}
