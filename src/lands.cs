using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializer of GameObject trees: objectstobytes writes the given objects with their children
/// (the components each one's landsdef lists), bytestoobjects builds them again and returns the
/// objects it made, the root of the first tree at index 0.
/// </summary>
public class lands
{
    public static byte[] objectstobytes(List<GameObject> objs)
    {
        throw new System.NotImplementedException("[files]");
    }

    /// <summary>
    /// main is the scene editor that loads the objects (null in the device editor), for the parts
    /// that need it while they are built.
    /// </summary>
    public static List<GameObject> bytestoobjects(byte[] buff, talsaromain main)
    {
        throw new System.NotImplementedException("[files]");
    }
}
