/*
 * Turns program text into executable command trees, or into one expression, by recursive descent
 * over the token list that the Lexer produces. Each public compile call first calls start(), which
 * lexes the text again and resets the cursor, so the two entry points can be called in any order
 * and more than once. Statement methods build commands stamped with their 0-based source line.
 * Expression methods go through one method per precedence level, from "or" down to atoms. The
 * fields loops and infunction carry context between nested calls, so that break, continue and
 * return are accepted only where they belong. Every syntax error passes through error(), which
 * fills the Lexer's static error fields before it throws SyntaxError.
 */
using System.Collections.Generic;
using System.Globalization;
using PythonSharp.Commands;
using PythonSharp.Exceptions;
using PythonSharp.Expressions;
using UnityEngine;

namespace PythonSharp.Compiler
{
    /// <summary>
    /// Compiles a program's text into commands, or into one expression (eval). A syntax error
    /// sets the Lexer's error fields and is thrown from here, so that ipython.couterr finds the
    /// message before the "at PythonSharp.Compiler.Parser" frames.
    /// </summary>
    public class Parser
    {
        private MonoBehaviour MB;
        private string text;
        /// <summary>
        /// The tokens come from the Lexer, and next is the index of the next unread token; take()
        /// never moves past an End token, so reading at the end keeps returning End.
        /// </summary>
        List<Token> tokens;
        int next;
        // Loops around the statement being read, and whether it is in a def.
        int loops;
        /// <summary>
        /// defcommand saves loops and infunction, resets them for the body and then restores them,
        /// so a def nested in a loop does not let its own body use break.
        /// </summary>
        bool infunction;

        /// <summary>
        /// atom refuses these words as variable names, so "x = if" is invalid syntax; True, False
        /// and None are matched before this list is checked.
        /// </summary>
        static string[] reserved = { "if", "elif", "else", "while", "for", "in", "def", "return", "pass", "break", "continue",
            "global", "import", "and", "or", "not" };
        /// <summary>
        /// notexpression collects every operator in this list into one CompareExpression chain.
        /// </summary>
        static string[] comparisons = { "==", "!=", "<", ">", "<=", ">=" };
        /// <summary>
        /// Each entry ends in '=', and simplestatement drops that last character to get the
        /// arithmetic operator, so "//=" gives "//".
        /// </summary>
        static string[] augmented = { "+=", "-=", "*=", "/=", "//=", "%=", "**=" };

        public Parser(MonoBehaviour MB, string text)
        {
            this.MB = MB;
            this.text = text;
        }

        // The program's statements; an empty program gives an empty command list.
        public ICommand CompileCommandList()
        {
            // The text is lexed again on every call, so this method can run repeatedly on the same
            // Parser.
            start();
            List<ICommand> commands = new List<ICommand>();
            while (peek().type != TokenType.End)
            {
                statement(commands);
            }
            return new CompositeCommand(commands, true);
        }

        // The one expression of the text, null when the text holds none.
        public IExpression CompileExpression()
        {
            start();
            if (peek().type == TokenType.End)
            {
                return null;
            }
            IExpression expression = this.expression();
            // One trailing newline is allowed, but anything after it must be End; for "1 2", the 2
            // fails at expect with "invalid syntax".
            accept(TokenType.NewLine);
            expect(TokenType.End);
            return expression;
        }

        void start()
        {
            tokens = new Lexer(text).GetTokens();
            next = 0;
        }

        void statement(List<ICommand> commands)
        {
            Token token = peek();
            // block consumes the Indent that opens a body, so an Indent seen here has no block to
            // open.
            if (token.type == TokenType.Indent)
            {
                error(token, "unexpected indent");
            }
            // Only Name tokens can be keywords; every other token type switches on "", which
            // matches no case and falls through to simplestatements.
            switch (token.type == TokenType.Name ? token.value : "")
            {
                case "if":
                    commands.Add(ifcommand());
                    return;
                case "while":
                    take();
                    IExpression condition = expression();
                    // The count stays raised only while the body is parsed, so break and continue
                    // are allowed inside the body but not after the loop.
                    loops++;
                    CompositeCommand body = block();
                    loops--;
                    commands.Add(at(new WhileCommand(condition, body), token));
                    return;
                case "for":
                    take();
                    string name = expect(TokenType.Name).value;
                    // accept(string) also matches Name tokens, which is how the keyword "in" is
                    // found.
                    expect("in");
                    IExpression values = expression();
                    loops++;
                    CompositeCommand forbody = block();
                    loops--;
                    commands.Add(at(new ForCommand(name, values, forbody), token));
                    return;
                case "def":
                    commands.Add(defcommand());
                    return;
            }
            simplestatements(commands);
        }

        // Simple statements on one line, separated by ';'.
        void simplestatements(List<ICommand> commands)
        {
            do
            {
                commands.Add(simplestatement());
            }
            while (accept(";") && peek().type != TokenType.NewLine && peek().type != TokenType.End);
            // The line must end here; for "a b", the expression a ends at b, and b is neither
            // NewLine nor End, so this reports invalid syntax.
            if (!accept(TokenType.NewLine) && peek().type != TokenType.End)
            {
                error(peek(), "invalid syntax");
            }
        }

        ICommand simplestatement()
        {
            Token token = peek();
            switch (token.type == TokenType.Name ? token.value : "")
            {
                case "pass":
                    take();
                    return at(new PassCommand(), token);
                case "break":
                case "continue":
                    take();
                    // loops is 0 at top level and directly inside a def, because defcommand resets
                    // it.
                    if (loops == 0)
                    {
                        error(token, "'" + token.value + "' outside loop");
                    }
                    return at(token.value == "break" ? (Command)new BreakCommand() : new ContinueCommand(), token);
                case "return":
                    take();
                    if (!infunction)
                    {
                        error(token, "'return' outside function");
                    }
                    // A bare return, followed by a newline, End or ';', returns a null value
                    // expression.
                    IExpression value = endofstatement() ? null : this.expression();
                    return at(new ReturnCommand(value), token);
                case "global":
                case "import":
                    take();
                    List<string> names = new List<string>();
                    // The loop takes at least one name, then one more after each comma.
                    do
                    {
                        names.Add(expect(TokenType.Name).value);
                    }
                    while (accept(","));
                    return at(token.value == "global" ? (Command)new GlobalCommand(names) : new ImportCommand(names), token);
            }
            // Every other statement starts as a general expression; only the operator after it
            // shows whether it is an assignment target.
            IExpression expression = this.expression();
            Token op = peek();
            // nextoperator() is null for tokens that are not operators, and IndexOf with null
            // finds nothing, so both tests fail.
            if (nextoperator() == "=" || System.Array.IndexOf(augmented, nextoperator()) >= 0)
            {
                take();
                IExpression value = this.expression();
                if (op.value != "=")
                {
                    // The target expression object is also used as the left operand, so "x += 1"
                    // becomes a SetCommand of x with x + 1.
                    value = new BinaryOperatorExpression(op.value.Substring(0, op.value.Length - 1), expression, value);
                }
                // Only a name or an indexed expression can be assigned; "f() = 1" reaches the
                // error reported at the '=' token.
                if (expression is NameExpression)
                {
                    return at(new SetCommand(((NameExpression)expression).Name, value), token);
                }
                if (expression is IndexedExpression)
                {
                    return at(new SetIndexCommand((IndexedExpression)expression, value), token);
                }
                error(op, "cannot assign to expression");
            }
            return at(new ExpressionCommand(expression), token);
        }

        ICommand ifcommand()
        {
            // The taken "if" token supplies the line for the IfCommand.
            Token token = take();
            List<IExpression> conditions = new List<IExpression>();
            List<ICommand> bodies = new List<ICommand>();
            // Each condition and its body are added together, so conditions and bodies stay the
            // same length, with one entry per if or elif.
            do
            {
                conditions.Add(expression());
                bodies.Add(block());
            }
            while (accept("elif"));
            // The else body is null when no else is present.
            ICommand otherwise = accept("else") ? block() : null;
            return at(new IfCommand(conditions, bodies, otherwise), token);
        }

        ICommand defcommand()
        {
            Token token = take();
            string name = expect(TokenType.Name).value;
            List<string> parameters = new List<string>();
            List<IExpression> defaults = new List<IExpression>();
            expect("(");
            // This loop accepts "()", "(a)", "(a, b=1)" and a trailing comma such as "(a,)".
            while (!accept(")"))
            {
                Token parameter = expect(TokenType.Name);
                parameters.Add(parameter.value);
                if (accept("="))
                {
                    // Defaults are parsed here in the enclosing context, and they belong to the
                    // last parameters; for (a, b=1, c=2), parameters is [a, b, c] and defaults is
                    // [1, 2].
                    defaults.Add(expression());
                }
                else if (defaults.Count > 0)
                {
                    // Once one parameter has a default, every later parameter needs one, as in
                    // (a=1, b), which fails at b.
                    error(parameter, "non-default argument follows default argument");
                }
                if (!accept(","))
                {
                    expect(")");
                    break;
                }
            }
            int outerloops = loops;
            bool outerfunction = infunction;
            // Loops outside the def do not count inside its body, and return becomes legal there.
            loops = 0;
            infunction = true;
            CompositeCommand body = block();
            loops = outerloops;
            infunction = outerfunction;
            return at(new DefCommand(name, parameters, defaults, body), token);
        }

        // ':' then the statements on the same line, or the indented lines that follow.
        CompositeCommand block()
        {
            // Only ':' has its own message in expect; any other missing token gives "invalid
            // syntax".
            expect(":");
            List<ICommand> commands = new List<ICommand>();
            // "if x: pass" keeps its body on the same line, and simplestatements also consumes
            // that line's NewLine.
            if (!accept(TokenType.NewLine))
            {
                simplestatements(commands);
                return new CompositeCommand(commands, false);
            }
            if (peek().type != TokenType.Indent)
            {
                error(peek(), "expected an indented block");
            }
            // This consumes the Indent that was just checked.
            take();
            // The loop reads statements until a Dedent, which it consumes, or until End, so text
            // that ends inside a block needs no closing Dedent.
            while (!accept(TokenType.Dedent) && peek().type != TokenType.End)
            {
                statement(commands);
            }
            return new CompositeCommand(commands, false);
        }

        /// <summary>
        /// The methods go from lowest to highest precedence: or, and, not with comparisons, + and
        /// -, then * / // %, unary signs and **, calls and indexes, and last atoms; "a or b and c"
        /// becomes or(a, and(b, c)).
        /// </summary>
        IExpression expression()
        {
            IExpression expression = andexpression();
            while (accept("or"))
            {
                expression = new BooleanExpression(true, expression, andexpression());
            }
            return expression;
        }

        IExpression andexpression()
        {
            IExpression expression = notexpression();
            while (accept("and"))
            {
                expression = new BooleanExpression(false, expression, notexpression());
            }
            return expression;
        }

        IExpression notexpression()
        {
            // not calls itself, so "not not x" works, and it binds looser than comparisons: "not a
            // < b" is not(a < b).
            if (accept("not"))
            {
                return new NotExpression(notexpression());
            }
            IExpression expression = sum();
            List<string> operators = new List<string>();
            List<IExpression> operands = new List<IExpression> { expression };
            // For "a < b <= c", operators becomes [<, <=] and operands becomes [a, b, c]; a plain
            // sum with no comparison is returned unwrapped.
            while (System.Array.IndexOf(comparisons, nextoperator()) >= 0)
            {
                operators.Add(take().value);
                operands.Add(sum());
            }
            return operators.Count == 0 ? expression : new CompareExpression(operators, operands);
        }

        IExpression sum()
        {
            IExpression expression = term();
            // The loop makes the operators left-associative: 1 - 2 - 3 is (1 - 2) - 3.
            while (nextoperator() == "+" || nextoperator() == "-")
            {
                string op = take().value;
                expression = new BinaryOperatorExpression(op, expression, term());
            }
            return expression;
        }

        IExpression term()
        {
            IExpression expression = factor();
            while (nextoperator() == "*" || nextoperator() == "/" || nextoperator() == "//" || nextoperator() == "%")
            {
                string op = take().value;
                expression = new BinaryOperatorExpression(op, expression, factor());
            }
            return expression;
        }

        IExpression factor()
        {
            // Unary minus nests through recursion, and unary plus is dropped.
            if (accept("-"))
            {
                return new NegateExpression(factor());
            }
            if (accept("+"))
            {
                return factor();
            }
            IExpression expression = primary();
            // The right side is parsed as a factor, so ** is right-associative: 2 ** 3 ** 2 is 2
            // ** 9. For -2 ** 2, the minus wraps 2 ** 2 and gives -4.
            if (accept("**"))
            {
                return new BinaryOperatorExpression("**", expression, factor());
            }
            return expression;
        }

        // An atom followed by its calls and indexes.
        IExpression primary()
        {
            IExpression expression = atom();
            while (true)
            {
                if (accept("("))
                {
                    CallExpression call = new CallExpression(expression);
                    while (!accept(")"))
                    {
                        // A keyword argument is found by looking one token ahead for '='; a "=="
                        // token has a different value, so "f(a == b)" stays positional.
                        if (peek().type == TokenType.Name && tokens[next + 1].type == TokenType.Operator && tokens[next + 1].value == "=")
                        {
                            string name = take().value;
                            take();
                            call.names.Add(name);
                            // Keyword arguments go into parallel name and value lists, and
                            // positional and keyword arguments can appear in any order.
                            call.namedvalues.Add(this.expression());
                        }
                        else
                        {
                            call.arguments.Add(this.expression());
                        }
                        if (!accept(","))
                        {
                            expect(")");
                            break;
                        }
                    }
                    expression = call;
                }
                else if (accept("["))
                {
                    // An index takes one expression, and the loop lets calls and indexes chain, as
                    // in f(x)[0](y).
                    expression = new IndexedExpression(expression, this.expression());
                    expect("]");
                }
                else
                {
                    return expression;
                }
            }
        }

        IExpression atom()
        {
            // The token is consumed even when it turns out to be invalid, and any error is
            // reported at that token.
            Token token = take();
            switch (token.type)
            {
                case TokenType.Number:
                    int integer;
                    // NumberStyles.None accepts digits only; "10" becomes int 10, "3000000000"
                    // overflows int and becomes a double, and "1.5" or "1e3" go straight to
                    // double.
                    if (token.value.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && int.TryParse(token.value, NumberStyles.None, CultureInfo.InvariantCulture, out integer))
                    {
                        return new ConstantExpression(integer);
                    }
                    double real;
                    if (!double.TryParse(token.value, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
                    {
                        error(token, "invalid number");
                    }
                    return new ConstantExpression(real);
                case TokenType.String:
                    return new ConstantExpression(token.value);
                case TokenType.Name:
                    switch (token.value)
                    {
                        case "True":
                        case "true":
                            return new ConstantExpression(true);
                        case "False":
                        case "false":
                            return new ConstantExpression(false);
                        case "None":
                            return new ConstantExpression(null);
                    }
                    // A reserved word leaves the switch and reaches the "invalid syntax" error
                    // below.
                    if (System.Array.IndexOf(reserved, token.value) >= 0)
                    {
                        break;
                    }
                    NameExpression name = new NameExpression(token.value);
                    name.setsrcline(token.line);
                    return name;
                case TokenType.Operator:
                    // Parentheses only group an expression; no tuple is built.
                    if (token.value == "(")
                    {
                        IExpression expression = this.expression();
                        expect(")");
                        return expression;
                    }
                    if (token.value == "[")
                    {
                        List<IExpression> items = new List<IExpression>();
                        // A trailing comma is allowed, so "[1, 2,]" has two items and "[]" has
                        // none.
                        while (!accept("]"))
                        {
                            items.Add(expression());
                            if (!accept(","))
                            {
                                expect("]");
                                break;
                            }
                        }
                        return new ListExpression(items);
                    }
                    break;
            }
            error(token, "invalid syntax");
            // This line is never reached, because error always throws.
            return null;
        }

        bool endofstatement()
        {
            // This check lets a bare return end at a ';' as well as at the end of a line.
            return peek().type == TokenType.NewLine || peek().type == TokenType.End || nextoperator() == ";";
        }

        string nextoperator()
        {
            return peek().type == TokenType.Operator ? peek().value : null;
        }

        static Command at(Command command, Token token)
        {
            // The line stays 0-based, as it is in the token.
            command.line = token.line;
            return command;
        }

        Token peek()
        {
            return tokens[next];
        }

        Token take()
        {
            Token token = tokens[next];
            if (token.type != TokenType.End)
            {
                next++;
            }
            return token;
        }

        // Takes the next token if it is this operator or this keyword.
        bool accept(string value)
        {
            Token token = peek();
            if ((token.type == TokenType.Operator || token.type == TokenType.Name) && token.value == value)
            {
                next++;
                return true;
            }
            return false;
        }

        bool accept(TokenType type)
        {
            if (peek().type != type)
            {
                return false;
            }
            next++;
            return true;
        }

        void expect(string value)
        {
            if (!accept(value))
            {
                error(peek(), value == ":" ? "expected ':'" : "invalid syntax");
            }
        }

        Token expect(TokenType type)
        {
            Token token = peek();
            if (token.type != type)
            {
                error(token, "invalid syntax");
            }
            return take();
        }

        void error(Token token, string message)
        {
            // The program text, the character position and a 1-based line are stored, since Token
            // lines count from 0. An Error token from the Lexer carries its own message in value,
            // and that message replaces the parser's.
            Lexer.tobecompiled = text;
            Lexer.gerrpos = token.position;
            Lexer.gerrline = token.line + 1;
            throw new SyntaxError(token.type == TokenType.Error ? token.value : message);
        }
    }
}
