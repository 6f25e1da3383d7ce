using System.IO;
using UnityEngine;

namespace MojoSharp.IO
{
    // Script files of the Training Manager exercises: StreamingAssets/TrainingManager/<exercise folder>/scripts/<name>.mojo
    // (inside the exercise folder, so they travel with its .tm file and zip)
    public static class FileIO
    {
        public const string ScriptsFolder = "scripts";
        public const string ScriptExtension = ".mojo";

        public static string RootPath => Path.Combine(Application.streamingAssetsPath, "TrainingManager");

        public static string GetScriptPath(string folder, string fileName)
        {
            return Path.Combine(RootPath, folder ?? string.Empty, ScriptsFolder, fileName + ScriptExtension);
        }

        // The lines of the script; none when the file does not exist
        public static string[] ReadScript(string folder, string fileName)
        {
            var path = GetScriptPath(folder, fileName);
            if (!File.Exists(path))
            {
                Debug.LogWarning("MojoSharp: script not found " + path);
                return new string[0];
            }

            return File.ReadAllLines(path);
        }

        public static void WriteScript(string script, string folder, string fileName)
        {
            var path = GetScriptPath(folder, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, script ?? string.Empty);
        }
    }
}
