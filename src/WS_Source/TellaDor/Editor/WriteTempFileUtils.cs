using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes debug dumps (lists of lines) to a file relative to the project folder (the parent of Assets), e.g. "Temp/x.csv".
/// </summary>
public static class WriteTempFileUtils
{
    public static void WriteFile(string relativePath, List<string> lines)
    {
        string projectFolder = Directory.GetParent(Application.dataPath).FullName;
        string path = Path.Combine(projectFolder, relativePath);
        string folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }

        File.WriteAllLines(path, lines);
        Debug.Log("Written " + path);
    }
}
