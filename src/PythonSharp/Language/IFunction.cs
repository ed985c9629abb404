/*
 * The interface for callable values; Apply receives the name used in the call, so one object can
 * serve several names.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PythonSharp.Language
{
    public interface IFunction
    {
        object Apply(string name, MonoBehaviour MB, IContext context, IList<object> arguments, IDictionary<string, object> namedArguments);
    }
}
