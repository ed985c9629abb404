/*
 * continue: sets the signal to continuing, so the rest of the block is skipped; turn clears it, as
 * it does every signal but break and return, and the loop goes on.
 */
using System.Collections;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    public class ContinueCommand : Command
    {
        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            setline(context);
            ((Context)context).signal = Context.continuing;
            yield break;
        }

        public override void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
            ccode += "continue;\n";
        }
    }
}
