/*
 * An exception type that carries only a message, passed to Exception.
 */
using System;

namespace PythonSharp.Exceptions
{
    public class NameError : Exception
    {
        public NameError(string message) : base(message) { }
    }
}
