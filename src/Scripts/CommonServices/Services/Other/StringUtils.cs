using System;

public static class StringUtils
{
    private const string CloneSuffix = "(Clone)";

    /// <summary>
    /// "TellaDor.Services.IConfiguration" -> "IConfiguration"
    /// </summary>
    public static string RemoveNamespaceFromClassName(this string className)
    {
        if (string.IsNullOrEmpty(className))
        {
            return className;
        }

        return className.Substring(className.LastIndexOf('.') + 1);
    }

    public static string RemoveNamespaceFromClassName(Type type)
    {
        return RemoveNamespaceFromClassName(type.ToString());
    }

    public static string AddExtension(this string fileName, string extension)
    {
        return fileName + "." + extension;
    }

    public static string RemoveCloneSuffix(string name)
    {
        return name.EndsWith(CloneSuffix) ? name.Substring(0, name.Length - CloneSuffix.Length).TrimEnd() : name;
    }

    /// <summary>
    /// The name under which a prefab is asked from its bundle: "Truck(Clone)" -> "Truck.prefab"
    /// </summary>
    public static string ToBundlePrefabString(string name)
    {
        return AddExtension(RemoveCloneSuffix(name), "prefab");
    }

    /// <summary>
    /// The name of a signal of the Babel cockpit board, which are upper case: " gas" -> "GAS"
    /// </summary>
    public static string ToBabelSignalString(string name)
    {
        return name == null ? null : name.Trim().ToUpperInvariant();
    }

    public static T ToEnum<T>(string value, T defaultValue) where T : struct
    {
        T result;
        return Enum.TryParse(value, true, out result) ? result : defaultValue;
    }
}
