using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    /// <summary>
    /// A literal: a number, a string, True, False or None.
    /// </summary>
    public class ConstantExpression : IExpression
    {
        object value;

        public ConstantExpression(object value)
        {
            this.value = value;
        }

        public object Evaluate(MonoBehaviour MB, IContext context)
        {
            return value;
        }

        // True and False are 1 and 0, None is 0; a string stays a C string, for print.
        public void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            if (value is string)
            {
                ccode += "\"" + ((string)value).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
            }
            else if (value is bool)
            {
                ccode += (bool)value ? "1" : "0";
            }
            else
            {
                ccode += value == null ? "0" : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
