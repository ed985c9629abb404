namespace PythonSharp.Utilities
{
    /// <summary>
    /// Which library modules the program has imported; the library functions refuse to run before.
    /// </summary>
    public static class ModuleUtilities
    {
        public static bool mathloaded = false;
        public static bool randomloaded = false;
        public static bool keyboardloaded = false;
    }
}
