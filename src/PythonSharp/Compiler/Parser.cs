using PythonSharp.Commands;
using PythonSharp.Expressions;
using UnityEngine;

namespace PythonSharp.Compiler
{
    /// <summary>
    /// Compiles a program's text into commands, or into one expression (eval).
    /// </summary>
    public class Parser
    {
        private MonoBehaviour MB;
        private string text;

        public Parser(MonoBehaviour MB, string text)
        {
            this.MB = MB;
            this.text = text;
        }

        public ICommand CompileCommandList()
        {
            throw new System.NotImplementedException("[python]");
        }

        public IExpression CompileExpression()
        {
            throw new System.NotImplementedException("[python]");
        }
    }
}
