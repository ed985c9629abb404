using System.Collections;
using System.Collections.Generic;
using PythonSharp.Language;
using PythonSharp.Utilities;
using UnityEngine;

namespace PythonSharp.Commands
{
    /// <summary>
    /// import: math, random and keyboard set their ModuleUtilities flags; any other module is
    /// looked up in the host's list (ipython.getimports) and, when found, its slot is marked
    /// loaded (ipython.importloaded), which lets the device's functions run.
    /// </summary>
    public class ImportCommand : Command
    {
        IList<string> names;

        public ImportCommand(IList<string> names)
        {
            this.names = names;
        }

        public override IEnumerator Execute(MonoBehaviour MB, IContext context)
        {
            setline(context);
            ipython host = MB ? MB.GetComponent<ipython>() : null;
            foreach (string name in names)
            {
                switch (name)
                {
                    case "math":
                        ModuleUtilities.mathloaded = true;
                        break;
                    case "random":
                        ModuleUtilities.randomloaded = true;
                        break;
                    case "keyboard":
                        ModuleUtilities.keyboardloaded = true;
                        break;
                    default:
                        string[] imports = null;
                        if (host)
                        {
                            host.getimports(ref imports);
                        }
                        int pos = imports == null ? -1 : System.Array.IndexOf(imports, name);
                        if (pos >= 0)
                        {
                            host.importloaded(pos);
                        }
                        break;
                }
            }
            yield break;
        }

        // The modules' functions are in the C program's template.
        public override void toc(ref string ccode, MonoBehaviour MB, IContext context)
        {
        }
    }
}
