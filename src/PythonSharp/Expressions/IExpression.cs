using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Expressions
{
    /// <summary>
    /// A compiled expression, evaluated in a context.
    /// </summary>
    public interface IExpression
    {
        object Evaluate(MonoBehaviour MB, IContext context);
    }
}
