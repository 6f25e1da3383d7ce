using System.IO;
using UnityEngine;

namespace MojoSharp.IO
{
    // Script files of the Training Manager exercises: <exercise folder>/scripts/<object>_<method>.mojo, in the scripts
    // folder that the editor makes in the exercise's folder beside its .tm, locutions, images and videos, so they travel
    // with them in its zip. The editor names the folder (TMScript.Folder) as it keeps it under
    // StreamingAssets/TrainingManager; a run reads them from the folder of the .tm that it runs (the context's
    // TMFilePath, a full path, which Path.Combine keeps as it is).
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
