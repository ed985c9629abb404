using System.Collections.Generic;

namespace PythonSharp.Language
{
    /// <summary>
    /// A set of named values: a context, or an object whose names dir() can list.
    /// </summary>
    public interface IValues
    {
        object GetValue(string name);

        void SetValue(string name, object value);

        bool HasValue(string name);

        IEnumerable<string> GetNames();
    }
}
