/*
 * Maps values to the Python type names used in TypeError messages: null is NoneType, every integer
 * kind is int, both floating kinds are float, and any other object falls back to its .NET type
 * name.
 */
using System.Collections;

namespace PythonSharp.Language
{
    /// <summary>
    /// Python type names of values, for the error messages.
    /// </summary>
    public static class Types
    {
        public static string GetTypeName(object value)
        {
            if (value == null)
            {
                return "NoneType";
            }
            if (value is bool)
            {
                return "bool";
            }
            if (value is int || value is long || value is short || value is byte)
            {
                return "int";
            }
            if (value is double || value is float)
            {
                return "float";
            }
            if (value is string)
            {
                return "str";
            }
            // Dictionaries are tested before lists, so a value that implements both is reported as
            // dict.
            if (value is IDictionary)
            {
                return "dict";
            }
            if (value is IList)
            {
                return "list";
            }
            if (value is IFunction)
            {
                return "function";
            }
            return value.GetType().Name;
        }
    }
}
