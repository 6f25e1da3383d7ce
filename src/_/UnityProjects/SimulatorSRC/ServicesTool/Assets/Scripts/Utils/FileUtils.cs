namespace TellaDor.Utils
{
  /// <summary>
  /// Helpers to build file paths.
  /// </summary>
  public static class FileUtils
  {
    /// <summary>
    /// The character that separates the folders of a path on this platform.
    /// </summary>
    public static readonly char SEPARATOR_CHARACTER = System.IO.Path.DirectorySeparatorChar;
  }
}
