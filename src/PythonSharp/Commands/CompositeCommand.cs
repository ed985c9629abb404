using System.Collections;
using System.Collections.Generic;
using PythonSharp.Exceptions;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// A list of statements: a block, or the whole program. The program's run ends at a runtime
    /// error, reported with its line through iseditor.couterr (which stops the ipython).
    /// </summary>
    public class CompositeCommand : Command
    {
        IList<ICommand> commands;
        bool program;

        public CompositeCommand(IList<ICommand> commands, bool program)
        {
            this.commands = commands;
            this.program = program;
        }

        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            return program ? guard(steps(MB, context), MB) : steps(MB, context);
        }

        public override void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            foreach (ICommand command in commands)
            {
                command.toc(ref ccode, MB, context);
            }
        }

        // Stops after a statement that breaks, continues or returns.
        IEnumerator steps(MonoBehaviour MB, IContext context)
        {
            foreach (ICommand command in commands)
            {
                IEnumerator steps = command.Execute(MB, context);
                while (steps.MoveNext())
                {
                    yield return steps.Current;
                }
                if (((Context)context).signal != 0)
                {
                    yield break;
                }
            }
        }

        // A NameError was reported where the name was read (NameExpression).
        static IEnumerator guard(IEnumerator steps, MonoBehaviour MB)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = steps.MoveNext();
                }
                catch (NameError)
                {
                    more = false;
                }
                catch (System.Exception e)
                {
                    iseditor.couterr(MB, (language.newlang == "fr" ? "erreur: " : "error: ") + e.Message);
                    more = false;
                }
                if (!more)
                {
                    yield break;
                }
                yield return steps.Current;
            }
        }
    }
}
