namespace PythonSharp.Language
{
    /// <summary>
    /// A scope of variables that the commands and expressions run in.
    /// </summary>
    public interface IContext : IValues
    {
        IContext GlobalContext { get; }
    }
}
