using PythonSharp.Exceptions;

namespace PythonSharp.Language
{
    /// <summary>
    /// Conversions of Python numbers.
    /// </summary>
    public static class Numbers
    {
        // As Python's int(): booleans give 0 or 1, floats are truncated toward zero; anything that
        // is not a number raises a TypeError.
        public static int ToInteger(object value)
        {
            if (value is int)
            {
                return (int)value;
            }
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }
            if (value is long || value is short || value is byte)
            {
                return System.Convert.ToInt32(value);
            }
            if (value is double)
            {
                return (int)(double)value;
            }
            if (value is float)
            {
                return (int)(float)value;
            }
            throw new TypeError(string.Format("an integer is required (got type {0})", Types.GetTypeName(value)));
        }
    }
}
