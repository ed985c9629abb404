/*
 * Produces the text print() writes: a top-level string appears bare, and every other value goes
 * through a recursive repr. Floats are formatted with the round-trip "R" format in the invariant
 * culture, and their text is then respelled the way Python writes it.
 */
using System.Collections;
using System.Globalization;
using System.Text;

namespace PythonSharp.Utilities
{
    /// <summary>
    /// Python text forms of values: what print() shows.
    /// </summary>
    public static class ValueUtilities
    {
        // The form print() shows: strings as they are, everything else as in its repr.
        public static string AsPrintString(object value)
        {
            // So print("a") writes a, while print(["a"]) writes ['a'].
            if (value is string)
            {
                return (string)value;
            }
            return asrepr(value);
        }

        // Python's repr: None, True/False, floats always with a decimal part, quoted strings inside
        // lists and dicts.
        static string asrepr(object value)
        {
            if (value == null)
            {
                return "None";
            }
            if (value is bool)
            {
                return (bool)value ? "True" : "False";
            }
            if (value is string)
            {
                return "'" + (string)value + "'";
            }
            if (value is double)
            {
                // "R" gives text that parses back to the same double, e.g. 0.1 stays "0.1", before
                // asfloatstring respells it.
                return asfloatstring(((double)value).ToString("R", CultureInfo.InvariantCulture));
            }
            if (value is float)
            {
                return asfloatstring(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            // Dictionaries are tested before lists, and entries appear in the dictionary's own
            // enumeration order as {key: value, ...}.
            if (value is IDictionary)
            {
                StringBuilder sb = new StringBuilder("{");
                bool first = true;
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    if (!first)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(asrepr(entry.Key));
                    sb.Append(": ");
                    sb.Append(asrepr(entry.Value));
                    first = false;
                }
                sb.Append("}");
                return sb.ToString();
            }
            if (value is IList)
            {
                StringBuilder sb = new StringBuilder("[");
                bool first = true;
                foreach (object item in (IList)value)
                {
                    if (!first)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(asrepr(item));
                    first = false;
                }
                sb.Append("]");
                return sb.ToString();
            }
            // Other numbers such as int, long and short are formatted in the invariant culture, so
            // no locale separators appear.
            if (value is System.IFormattable)
            {
                return ((System.IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }

        // "3" becomes "3.0"; "1E+20", "NaN" and "Infinity" become "1e+20", "nan" and "inf".
        static string asfloatstring(string s)
        {
            // The special values are matched first, since "Infinity" contains no point and would
            // otherwise become "Infinity.0".
            switch (s)
            {
                case "NaN": return "nan";
                case "Infinity": return "inf";
                case "-Infinity": return "-inf";
            }
            // The exponent test runs before the decimal-point test, so "1E+20", which has no
            // point, does not get ".0" added.
            if (s.Contains("E"))
            {
                return s.Replace("E", "e");
            }
            if (!s.Contains("."))
            {
                return s + ".0";
            }
            return s;
        }
    }
}
