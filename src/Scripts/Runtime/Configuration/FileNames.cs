using UnityEngine;

/// <summary>
/// Paths of the application's own files.
/// </summary>
public static class FileNames {
    /// <summary>
    /// The folder the application is installed in (the parent of Application.dataPath), ending with a slash:
    /// the site's batch files (FinalBatch.bat) live there.
    /// </summary>
    public static string GetApplicationPath() {
        return System.IO.Path.GetFullPath(Application.dataPath + "/../").Replace('\\', '/');
    }
}
