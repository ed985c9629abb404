using System.Collections.Generic;

namespace PythonSharp.Language
{
    /// <summary>
    /// A scope: its own variables, and the parent scope where the names it lacks are looked up.
    /// The machine's environment is the global one (no parent); it also holds the run state.
    /// </summary>
    public class Context : IContext
    {
        private IContext parent;
        private IDictionary<string, object> values = new Dictionary<string, object>();

        // Set when the program is stepped by hand (ipython.pythonstep) instead of run as a coroutine.
        public bool nocoroutine = false;
        // The line being executed, counted from 0.
        public int currentexecutedline = 0;

        // Set by break, continue and return until the loop or the call they leave takes it.
        public const int breaking = 1, continuing = 2, returning = 3;
        public int signal = 0;
        public object returnvalue;
        // A function's scope when the function is run through from within an expression: nothing
        // in it waits.
        public bool runthrough = false;
        // The names that the global statement sends to the global scope.
        public HashSet<string> globalnames = new HashSet<string>();

        public Context()
            : this(null)
        {
        }

        public Context(IContext parent)
        {
            this.parent = parent;
        }

        public IContext GlobalContext
        {
            get
            {
                if (parent == null)
                {
                    return this;
                }
                return parent.GlobalContext;
            }
        }

        public object GetValue(string name)
        {
            object value;
            if (values.TryGetValue(name, out value))
            {
                return value;
            }
            if (parent != null)
            {
                return parent.GetValue(name);
            }
            return null;
        }

        public void SetValue(string name, object value)
        {
            values[name] = value;
        }

        public bool HasValue(string name)
        {
            if (values.ContainsKey(name))
            {
                return true;
            }
            if (parent != null)
            {
                return parent.HasValue(name);
            }
            return false;
        }

        public IEnumerable<string> GetNames()
        {
            return values.Keys;
        }
    }
}
