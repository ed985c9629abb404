/*
 * Carries out the arithmetic, comparison, truth and indexing rules for evaluated expressions.
 * Numbers are sorted into integers (bool, byte, short, int, long) and floats (float, double).
 * Integer pairs are computed as long and boxed back through integer(). Any float operand, true
 * division or negative power is computed in double instead. Strings and lists support +, * by an
 * integer, equality and indexing, and strings also support ordering. Every unsupported pair ends
 * in a TypeError that names the Python types given by Types.GetTypeName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using PythonSharp.Exceptions;

namespace PythonSharp.Language
{
    /// <summary>
    /// Python's operators over the values a program meets: bool, int and long as integers, float
    /// and double as floats, strings and lists. An integer result is boxed as Int32 when it fits.
    /// </summary>
    public static class Operators
    {
        /// <summary>
        /// null, zero numbers, empty strings and empty collections are false, so 0.0, "" and [] are
        /// all false; any other object is true.
        /// </summary>
        public static bool IsTrue(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is bool)
            {
                return (bool)value;
            }
            if (isnumber(value))
            {
                return todouble(value) != 0;
            }
            if (value is string)
            {
                return ((string)value).Length > 0;
            }
            if (value is ICollection)
            {
                return ((ICollection)value).Count > 0;
            }
            return true;
        }

        public static object Binary(string op, object left, object right)
        {
            if (isnumber(left) && isnumber(right))
            {
                // The integer path is skipped for "/" and for a negative exponent, so 4 / 2 gives
                // 2.0 and 2 ** -1 gives 0.5, both doubles.
                if (isinteger(left) && isinteger(right) && op != "/" && !(op == "**" && tolong(right) < 0))
                {
                    long a = tolong(left), b = tolong(right);
                    if ((op == "//" || op == "%") && b == 0)
                    {
                        throw new DivideByZeroException("integer division or modulo by zero");
                    }
                    switch (op)
                    {
                        case "+": return integer(a + b);
                        case "-": return integer(a - b);
                        case "*": return integer(a * b);
                        // C# division truncates toward zero, so 1 is taken off when there is a
                        // remainder and the signs differ: -7 // 2 is -3 - 1 = -4.
                        case "//": return integer(a / b - ((a % b != 0 && (a < 0) != (b < 0)) ? 1 : 0));
                        // Adding b and taking the remainder again gives the result the sign of b:
                        // -7 % 2 is (-1 + 2) % 2 = 1, and 7 % -2 is (1 - 2) % -2 = -1.
                        case "%": return integer(((a % b) + b) % b);
                        case "**": return integer((long)Math.Pow(a, b));
                    }
                }
                double x = todouble(left), y = todouble(right);
                if ((op == "/" || op == "//" || op == "%") && y == 0)
                {
                    throw new DivideByZeroException("division by zero");
                }
                switch (op)
                {
                    case "+": return x + y;
                    case "-": return x - y;
                    case "*": return x * y;
                    case "/": return x / y;
                    case "//": return Math.Floor(x / y);
                    // Floored modulo for floats: -7.5 % 2 is -7.5 - 2 * floor(-3.75) = -7.5 + 8 =
                    // 0.5.
                    case "%": return x - y * Math.Floor(x / y);
                    case "**": return Math.Pow(x, y);
                }
            }
            if (op == "+" && left is string && right is string)
            {
                return (string)left + (string)right;
            }
            // Concatenation copies both lists into a new one and leaves the operands unchanged.
            if (op == "+" && left is IList && right is IList)
            {
                List<object> list = new List<object>();
                foreach (object item in (IList)left) list.Add(item);
                foreach (object item in (IList)right) list.Add(item);
                return list;
            }
            // An integer on the left is swapped to the right, so 3 * "ab" is computed as "ab" * 3.
            if (op == "*" && isinteger(left) && (right is string || right is IList))
            {
                return Binary(op, right, left);
            }
            if (op == "*" && (left is string || left is IList) && isinteger(right))
            {
                List<object> list = new List<object>();
                string s = "";
                // The sequence is appended once per count, so "ab" * 3 gives "ababab", and a count
                // of zero or less gives an empty string or list.
                for (long i = 0; i < tolong(right); i++)
                {
                    if (left is string) s += (string)left;
                    else foreach (object item in (IList)left) list.Add(item);
                }
                return left is string ? (object)s : list;
            }
            throw new TypeError(string.Format("unsupported operand type(s) for {0}: '{1}' and '{2}'", op, Types.GetTypeName(left), Types.GetTypeName(right)));
        }

        public static object Negate(object value)
        {
            // Integers are negated in long and boxed back, so a bool negates to an int: -True is
            // -1.
            if (isinteger(value))
            {
                return integer(-tolong(value));
            }
            if (isnumber(value))
            {
                return -todouble(value);
            }
            throw new TypeError(string.Format("bad operand type for unary -: '{0}'", Types.GetTypeName(value)));
        }

        public static bool Compare(string op, object left, object right)
        {
            if (op == "==")
            {
                return equal(left, right);
            }
            if (op == "!=")
            {
                return !equal(left, right);
            }
            int c;
            if (isnumber(left) && isnumber(right))
            {
                // Ordering between numbers goes through double, so both 1 < 1.5 and True < 2 work.
                c = todouble(left).CompareTo(todouble(right));
            }
            else if (left is string && right is string)
            {
                // Strings are ordered by ordinal character codes, not by culture.
                c = string.CompareOrdinal((string)left, (string)right);
            }
            else
            {
                throw new TypeError(string.Format("'{0}' not supported between instances of '{1}' and '{2}'", op, Types.GetTypeName(left), Types.GetTypeName(right)));
            }
            switch (op)
            {
                case "<": return c < 0;
                case ">": return c > 0;
                case "<=": return c <= 0;
                // Any operator other than <, > and <= is taken as >=.
                default: return c >= 0;
            }
        }

        public static object GetIndex(object target, object index)
        {
            if (target is string)
            {
                string s = (string)target;
                // A string item comes back as a one-character string, not a char.
                return s[position(index, s.Length)].ToString();
            }
            if (target is IList)
            {
                IList list = (IList)target;
                return list[position(index, list.Count)];
            }
            throw new TypeError(string.Format("'{0}' object is not subscriptable", Types.GetTypeName(target)));
        }

        public static void SetIndex(object target, object index, object value)
        {
            IList list = target as IList;
            // Arrays implement IList but are rejected here, and so are strings, which are not
            // IList at all.
            if (list == null || target is Array)
            {
                throw new TypeError(string.Format("'{0}' object does not support item assignment", Types.GetTypeName(target)));
            }
            list[position(index, list.Count)] = value;
        }

        // A negative index counts from the end.
        static int position(object index, int count)
        {
            // For example, index -1 with count 3 becomes 2, while -4 becomes -1 and is out of
            // range.
            int i = Numbers.ToInteger(index);
            if (i < 0)
            {
                i += count;
            }
            if (i < 0 || i >= count)
            {
                throw new IndexOutOfRangeException("index out of range");
            }
            return i;
        }

        static bool equal(object left, object right)
        {
            if (isnumber(left) && isnumber(right))
            {
                // Numbers compare by value across types, so 1, 1.0 and True are all equal.
                return todouble(left) == todouble(right);
            }
            // Lists are equal when they have the same length and equal items in order, checked
            // recursively; anything else falls back to Object.Equals.
            if (left is IList && right is IList)
            {
                IList a = (IList)left, b = (IList)right;
                if (a.Count != b.Count)
                {
                    return false;
                }
                for (int i = 0; i < a.Count; i++)
                {
                    if (!equal(a[i], b[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return Equals(left, right);
        }

        static bool isinteger(object value)
        {
            return value is int || value is bool || value is long || value is short || value is byte;
        }

        static bool isnumber(object value)
        {
            return isinteger(value) || value is double || value is float;
        }

        static long tolong(object value)
        {
            return value is bool ? ((bool)value ? 1 : 0) : Convert.ToInt64(value);
        }

        static double todouble(object value)
        {
            return value is bool ? ((bool)value ? 1 : 0) : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// For example, 2147483647 + 1 = 2147483648 does not fit and is returned as a long.
        /// </summary>
        static object integer(long value)
        {
            if (value >= int.MinValue && value <= int.MaxValue)
            {
                return (int)value;
            }
            return value;
        }
    }
}
