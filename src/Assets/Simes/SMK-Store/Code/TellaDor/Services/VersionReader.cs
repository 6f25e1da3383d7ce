using System.Reflection;
using UnityEngine;

/// <summary>
/// The versions of the simulator sent to SimFleet: the public version of the application and the internal
/// (build) version of the simulator's code.
/// </summary>
public static class VersionReader
{
    public static string GetPublicVersion()
    {
        return Application.version;
    }

    public static string GetInternalVersion()
    {
        return typeof(VersionReader).Assembly.GetName().Version.ToString();
    }
}
