namespace PythonSharp.Compiler
{
    public enum TokenType { Name, Number, String, Operator, NewLine, Indent, Dedent, End, Error }

    /// <summary>
    /// A token: its text (the message for an Error token), and where it starts in the program.
    /// </summary>
    public class Token
    {
        public TokenType type;
        public string value;
        // Character position in the text, and line counted from 0.
        public int position;
        public int line;
    }
}
