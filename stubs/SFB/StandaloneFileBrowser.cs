// Stand-in for StandaloneFileBrowser: the native file dialog. There is no desktop dialog here: the dialog answers with the
// file that the user gave for it (the start's input line "file PATH", host/KeyboardLines.cs), by its full path as the
// system's dialog does, once; with none given the dialog is cancelled (no paths).
using System.IO;

namespace SFB
{
    public static class StandaloneFileBrowser
    {
        /// <summary>The file that the user chooses in the next dialog; null: it is cancelled.</summary>
        public static string GivenFile;

        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            var file = GivenFile;
            GivenFile = null;
            return file == null ? new string[0] : new[] { Path.GetFullPath(file) };
        }
    }
}
