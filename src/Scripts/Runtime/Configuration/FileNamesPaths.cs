using UnityEngine;

#pragma warning disable RefCounter001 // Class allocations

/// <summary>
/// Folders of the application's files.
/// </summary>
public static class FileNamesPaths {
    /// <summary>
    /// The writable folder of the application's own data (Application.persistentDataPath): logs/, Fingerprint/...
    /// The data shipped with the application (configuration/) stays under Application.dataPath.
    /// </summary>
    public static string GetApplicationDataPath() {
        return Application.persistentDataPath;
    }

    /// <summary>
    /// Folder of the recorded web-service responses used when Configuration_EnableWebservices is 0.
    /// </summary>
    public static string GetFakesPath() {
        return Application.dataPath + "/configuration/fakes";
    }
}
