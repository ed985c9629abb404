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
    }
}
