/*
 * Thrown by Parser.error with the lexer's message or the parser's.
 */
using System;

namespace PythonSharp.Exceptions
{
    public class SyntaxError : Exception
    {
        public SyntaxError(string message) : base(message) { }
    }
}
