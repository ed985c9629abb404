/*
 * Builds one program's global scope: the constructor creates the root Context and stores each
 * built-in and library function in it under the name a call uses. Several names can share one
 * function object, whose Apply then tells them apart by the name it receives, as TimeFunction does
 * with its switch. Functions built with this keep the machine, and through it TimeFunction reads
 * environment.nocoroutine.
 */
using PythonSharp.Functions;
using PythonSharp.Language;

namespace PythonSharp
{
    /// <summary>
    /// One Python program's machine: its global context, filled with the built-in functions and
    /// the library functions (math_*, random_*, time_*, keyboard_is_pressed, adb_*). Devices add their
    /// own functions to the same context through ipython.addpfunctions.
    /// </summary>
    public class Machine
    {
        /// <summary>
        /// The root scope has no parent, so its GlobalContext is itself.
        /// </summary>
        public Context environment;

        public Context Environment { get { return environment; } }

        public Machine()
        {
            environment = new Context();

            // PrintFunction and InputFunction receive the machine; len, range and the other plain
            // built-ins are built without it.
            environment.SetValue("print", new PrintFunction(this));
            environment.SetValue("len", new LenFunction());
            environment.SetValue("dir", new DirFunction());
            environment.SetValue("id", new IdFunction());
            environment.SetValue("eval", new EvalFunction());
            environment.SetValue("exec", new ExecFunction());
            environment.SetValue("exit", new ExitFunction());
            environment.SetValue("input", new InputFunction(this));
            environment.SetValue("globals", new ContextFunction("globals", true));
            environment.SetValue("locals", new ContextFunction("locals", false));
            environment.SetValue("range", new RangeFunction());

            // Library calls arrive under the flat names that ipython.keywords gives them.
            MathFunction math = new MathFunction(this);
            foreach (string name in new string[] { "math_atan", "math_asin", "math_acos", "math_tan", "math_sin", "math_cos", "math_sqrt" })
            {
                environment.SetValue(name, math);
            }
            environment.SetValue("random_random", new RandomFunction(this));
            environment.SetValue("random_randint", new RandintFunction(this));
            TimeFunction time = new TimeFunction(this);
            environment.SetValue("time_sleep", time);
            environment.SetValue("time_clock", time);
            environment.SetValue("keyboard_is_pressed", new KeyboardFunction(this));
            AdbFunction adb = new AdbFunction(this);
            // All fourteen adb names map to the same AdbFunction object.
            foreach (string name in new string[] { "adb_addcat", "adb_addregularblk", "adb_readvar", "adb_writevar", "adb_isvarexist",
                "adb_addvalueblk", "adb_addbvalueblk", "adb_addstring", "adb_addvalue", "adb_addbvalue", "adb_addoption",
                "adb_readprop", "adb_custwritevar", "adb_custreadvar" })
            {
                environment.SetValue(name, adb);
            }
        }
    }
}
