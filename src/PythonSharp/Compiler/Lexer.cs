namespace PythonSharp.Compiler
{
    /// <summary>
    /// Splits a program's text into tokens. The static fields keep the text being compiled and
    /// where its last error was found, for the error messages (ipython.couterr, iseditor.couterr).
    /// </summary>
    public class Lexer
    {
        public static string tobecompiled = "";
        // Character position of the last error in tobecompiled, -1 when none.
        public static int gerrpos = -1;
        // Line of the last error, counted from 1; 0 when none.
        public static int gerrline = 0;
    }
}
