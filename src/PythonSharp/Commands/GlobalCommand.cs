using System.Collections;
using System.Collections.Generic;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// global names: the scope's assignments to them go to the global scope.
    /// </summary>
    public class GlobalCommand : Command
    {
        IList<string> names;

        public GlobalCommand(IList<string> names)
        {
            this.names = names;
        }

        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            setline(context);
            foreach (string name in names)
            {
                ((Context)context).globalnames.Add(name);
            }
            yield break;
        }

        // The C program's variables are all global.
        public override void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
        }
    }
}
