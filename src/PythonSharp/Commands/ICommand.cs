using System.Collections;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// A compiled statement. Execute returns the steps of the run, driven as a coroutine or by hand
    /// (Context.nocoroutine); toc appends the statement's C translation to ccode.
    /// </summary>
    public interface ICommand
    {
        IEnumerator Execute(MonoBehaviour MB, IContext context);

        void toc(ref string ccode, MonoBehaviour MB, IContext context);
    }
}
