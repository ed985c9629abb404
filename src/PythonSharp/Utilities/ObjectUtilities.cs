using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PythonSharp.Utilities
{
    /// <summary>
    /// Helpers on plain .NET objects seen from Python.
    /// </summary>
    public static class ObjectUtilities
    {
        // The sorted names of the object's public fields, properties and methods (accessors left out).
        public static IList<string> GetNames(object obj)
        {
            if (obj == null)
            {
                return new List<string>();
            }
            return obj.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.MemberType == MemberTypes.Field || m.MemberType == MemberTypes.Property
                    || (m.MemberType == MemberTypes.Method && !((MethodInfo)m).IsSpecialName))
                .Select(m => m.Name)
                .Distinct()
                .OrderBy(s => s)
                .ToList();
        }
    }
}
