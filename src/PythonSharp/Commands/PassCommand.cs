/*
 * pass: marks its line as the one being executed and does nothing else; it adds nothing to the C
 * translation.
 */
using System.Collections;
using PythonSharp.Language;
using UnityEngine;

namespace PythonSharp.Commands
{
    public class PassCommand : Command
    {
        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            setline(context);
            yield break;
        }

        public override void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
        }
    }
}
