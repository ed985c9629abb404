using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    /// <summary>
    /// A compiled expression, evaluated in a context; toc appends its C translation, a number
    /// (a variable is a C value whose number is d).
    /// </summary>
    public interface IExpression
    {
        object Evaluate(MonoBehaviour MB, IContext context);

        void toc(ref string ccode, MonoBehaviour MB, IContext context);
    }
}
