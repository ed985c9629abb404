/*
 * Thrown by CallExpression.Apply when the called value is not an IFunction.
 */
using System;

namespace PythonSharp.Exceptions
{
    public class TypeError : Exception
    {
        public TypeError(string message) : base(message) { }
    }
}
