/*
 * Tokenizer for the Python-like language: GetTokens scans the text once, tracking the line count,
 * a stack of indentation columns and the open brackets, and appends tokens carrying type, value,
 * start position and line. Indentation is measured only at the start of a line outside brackets;
 * blank and comment-only lines produce nothing. The first error stops the scan and leaves an Error
 * token last in the list. All scan state lives in the instance, so each text needs a new Lexer.
 */
using System.Collections.Generic;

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

        /// <summary>
        /// Longer operators come before their prefixes, because the scan takes the first entry that
        /// matches: "**=" has to be tried before "**" and "*", or a**=2 would split into ** and =.
        /// </summary>
        static string[] operators = { "**=", "//=", "**", "//", "==", "!=", "<=", ">=", "+=", "-=", "*=", "/=", "%=",
            "+", "-", "*", "/", "%", "<", ">", "=", "(", ")", "[", "]", ",", ":", ";" };

        string text;
        int position = 0;
        /// <summary>
        /// Counted from 0 and raised at every newline, including newlines inside brackets and on
        /// skipped blank lines.
        /// </summary>
        int line = 0;
        // Open brackets: a line break inside them does not end the line.
        List<Token> open = new List<Token>();
        /// <summary>
        /// Stack of indentation columns; the 0 at the bottom is never popped, since a column is
        /// never below 0.
        /// </summary>
        List<int> indents = new List<int> { 0 };
        List<Token> tokens = new List<Token>();

        public Lexer(string text)
        {
            this.text = text;
        }

        // Every token of the text: a line gives its tokens and a NewLine, a change of indentation
        // Indent or Dedent tokens before them. The list ends with End, or with an Error token at
        // the first text that is no token.
        public List<Token> GetTokens()
        {
            // True until the first token of a line; only then is indentation measured.
            bool linestart = true;
            while (true)
            {
                // Inside brackets a line break continues the line, so the next line's indentation
                // is ignored.
                if (linestart && open.Count == 0)
                {
                    // A tab goes to the next multiple of 8 columns.
                    int column = 0;
                    for (; position < text.Length && " \t\r\f".IndexOf(text[position]) >= 0; position++)
                    {
                        // Example: "\t  x" gives column 8 after the tab, then 10; "  \tx" gives 2,
                        // then 8. \r and \f add nothing.
                        column = text[position] == '\t' ? (column / 8 + 1) * 8 : text[position] == ' ' ? column + 1 : column;
                    }
                    skipcomment();
                    // A blank or comment-only line gives no token and changes no indentation
                    // level.
                    if (position < text.Length && text[position] == '\n')
                    {
                        position++;
                        line++;
                        continue;
                    }
                    if (position >= text.Length)
                    {
                        break;
                    }
                    // A deeper column pushes one Indent; a shallower one pops levels, one Dedent
                    // each, until the top is no longer above it.
                    if (column > indents[indents.Count - 1])
                    {
                        indents.Add(column);
                        add(TokenType.Indent, "", position);
                    }
                    while (column < indents[indents.Count - 1])
                    {
                        indents.RemoveAt(indents.Count - 1);
                        add(TokenType.Dedent, "", position);
                    }
                    // Example: with levels 0, 4 and 8, a line at column 2 pops 8 and 4 and lands
                    // on 0, which is not 2, so it is an error.
                    if (column != indents[indents.Count - 1])
                    {
                        return error("unindent does not match any outer indentation level", position);
                    }
                    linestart = false;
                }
                // Skips spaces between tokens.
                while (position < text.Length && " \t\r\f".IndexOf(text[position]) >= 0)
                {
                    position++;
                }
                skipcomment();
                if (position >= text.Length)
                {
                    break;
                }
                char c = text[position];
                int start = position;
                // A newline inside brackets only counts the line; outside them it ends the logical
                // line with a NewLine.
                if (c == '\n')
                {
                    if (open.Count == 0)
                    {
                        add(TokenType.NewLine, "", position);
                        linestart = true;
                    }
                    position++;
                    line++;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    // A dotted name is one name: the library and device calls keep their dots
                    // when ipython.keywords has no flat name for them.
                    while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_'
                        || (text[position] == '.' && position + 1 < text.Length && (char.IsLetter(text[position + 1]) || text[position + 1] == '_'))))
                    {
                        position++;
                    }
                    // A dot joins the name only when a letter or underscore follows, so "a.b" is
                    // one Name, while a trailing "a." ends the name before the dot.
                    add(TokenType.Name, text.Substring(start, position - start), start);
                }
                else if (char.IsDigit(c) || (c == '.' && position + 1 < text.Length && char.IsDigit(text[position + 1])))
                {
                    // A number may start with a dot, as in ".5"; digits and dots are taken
                    // together, then an optional exponent.
                    while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
                    {
                        position++;
                    }
                    // Example: "1.5e+3" is scanned as 1.5, then the e, its sign and the digits 3.
                    if (position < text.Length && (text[position] == 'e' || text[position] == 'E'))
                    {
                        position++;
                        if (position < text.Length && (text[position] == '+' || text[position] == '-'))
                        {
                            position++;
                        }
                        while (position < text.Length && char.IsDigit(text[position]))
                        {
                            position++;
                        }
                    }
                    add(TokenType.Number, text.Substring(start, position - start), start);
                }
                else if (c == '"' || c == '\'')
                {
                    // The token's value is the decoded text without its quotes; a string cannot
                    // span lines.
                    string s = "";
                    for (position++; position < text.Length && text[position] != c && text[position] != '\n'; position++)
                    {
                        // A backslash before a newline is not an escape, so the line break still
                        // ends the string as unterminated.
                        if (text[position] == '\\' && position + 1 < text.Length && text[position + 1] != '\n')
                        {
                            position++;
                            switch (text[position])
                            {
                                case 'n': s += "\n"; break;
                                case 't': s += "\t"; break;
                                case 'r': s += "\r"; break;
                                case '\\': case '\'': case '"': s += text[position]; break;
                                // An unknown escape keeps its backslash: "\d" stays as the two
                                // characters.
                                default: s += "\\" + text[position]; break;
                            }
                        }
                        else
                        {
                            s += text[position];
                        }
                    }
                    if (position >= text.Length || text[position] != c)
                    {
                        // The error points at the opening quote.
                        return error("unterminated string literal", start);
                    }
                    position++;
                    add(TokenType.String, s, start);
                }
                else
                {
                    string op = null;
                    foreach (string o in operators)
                    {
                        // The first entry in table order whose characters match at position is
                        // taken.
                        if (string.CompareOrdinal(text, position, o, 0, o.Length) == 0)
                        {
                            op = o;
                            break;
                        }
                    }
                    if (op == null)
                    {
                        return error("invalid character '" + c + "'", position);
                    }
                    position += op.Length;
                    add(TokenType.Operator, op, start);
                    // Each opening bracket's token is pushed, so an unclosed one can be reported
                    // at its own position and line.
                    if (op == "(" || op == "[")
                    {
                        open.Add(tokens[tokens.Count - 1]);
                    }
                    // Any closing bracket pops the most recent open one, whichever kind it is.
                    if ((op == ")" || op == "]") && open.Count > 0)
                    {
                        open.RemoveAt(open.Count - 1);
                    }
                }
            }
            // An unclosed bracket ends the list with an Error at that bracket, with no NewLine,
            // Dedent or End after it.
            if (open.Count > 0)
            {
                Token bracket = open[open.Count - 1];
                tokens.Add(new Token { type = TokenType.Error, value = "'" + bracket.value + "' was never closed", position = bracket.position, line = bracket.line });
                return tokens;
            }
            // A last line without a final newline still gets its NewLine.
            if (!linestart)
            {
                add(TokenType.NewLine, "", position);
            }
            // Every level above the base 0 is closed, so Indents and Dedents balance: two open
            // levels give two Dedents before End.
            for (int i = 1; i < indents.Count; i++)
            {
                add(TokenType.Dedent, "", position);
            }
            add(TokenType.End, "", position);
            return tokens;
        }

        /// <summary>
        /// A comment starts only at a '#' at the current position and runs up to the newline, which
        /// is left for the caller to count.
        /// </summary>
        void skipcomment()
        {
            if (position < text.Length && text[position] == '#')
            {
                while (position < text.Length && text[position] != '\n')
                {
                    position++;
                }
            }
        }

        void add(TokenType type, string value, int at)
        {
            // Each token takes the line count at the moment it is added, counted from 0.
            tokens.Add(new Token { type = type, value = value, position = at, line = line });
        }

        /// <summary>
        /// Returns the list so far with the Error last; GetTokens returns it at once, so no End
        /// follows.
        /// </summary>
        List<Token> error(string message, int at)
        {
            add(TokenType.Error, message, at);
            return tokens;
        }
    }
}
