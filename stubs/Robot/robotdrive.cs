// Stand-in for a real robot that takes its program as a file (the micro:bit's USB drive, the folder
// a project is opened from in the robot's own software): the file is written to robot/ under the
// data folder.
using System.IO;
using UnityEngine;

/// <summary>
/// The drive of the real robot.
/// </summary>
public static class robotdrive
{
    public static void write(string name, string text)
    {
        string folder = Path.Combine(Application.persistentDataPath, "robot");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, name), text);
        Debug.Log("robot: " + name + " written to " + folder);
    }
}
