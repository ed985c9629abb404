using System.Collections.Generic;
using PythonSharp.Exceptions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    /// <summary>
    /// A call: the function gets the identifier it was called by as its name (for one object
    /// that serves several names), the positional arguments and a dictionary of the keyword ones.
    /// </summary>
    public class CallExpression : IExpression
    {
        public IExpression function;
        public List<IExpression> arguments = new List<IExpression>();
        public List<string> names = new List<string>();
        public List<IExpression> namedvalues = new List<IExpression>();

        public CallExpression(IExpression function)
        {
            this.function = function;
        }

        public object Evaluate(MonoBehaviour MB, IContext context)
        {
            return Apply(function.Evaluate(MB, context), MB, context);
        }

        public object Apply(object value, MonoBehaviour MB, IContext context)
        {
            IFunction f = value as IFunction;
            if (f == null)
            {
                throw new TypeError(string.Format("'{0}' object is not callable", Types.GetTypeName(value)));
            }
            return f.Apply(Name, MB, context, Arguments(MB, context), NamedArguments(MB, context));
        }

        public string Name
        {
            get { return function is NameExpression ? ((NameExpression)function).Name : null; }
        }

        public IList<object> Arguments(MonoBehaviour MB, IContext context)
        {
            List<object> values = new List<object>();
            foreach (IExpression argument in arguments)
            {
                values.Add(argument.Evaluate(MB, context));
            }
            return values;
        }

        public IDictionary<string, object> NamedArguments(MonoBehaviour MB, IContext context)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            for (int i = 0; i < names.Count; i++)
            {
                values[names[i]] = namedvalues[i].Evaluate(MB, context);
            }
            return values;
        }

        // The function's C name, without the d of a value. A device's call comes from its name
        // already opened with its first argument (an Arduino pin); range gives only its arguments
        // in parentheses. Keyword arguments have no C form and are left out.
        public void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            string name = "";
            function.toc(ref name, MB, context);
            if (name.EndsWith(".d"))
            {
                name = name.Substring(0, name.Length - 2);
            }
            ccode += name.IndexOf('(') < 0 ? name + "(" : name;
            for (int i = 0; i < arguments.Count; i++)
            {
                if (i > 0)
                {
                    ccode += ",";
                }
                arguments[i].toc(ref ccode, MB, context);
            }
            ccode += ")";
        }
    }
}
