// Stand-in for StandaloneFileBrowser: the native file dialog. There is no desktop dialog here: the host (or a test)
// answers through OpenFilePanelHandler, as the user would; without one the dialog is cancelled (no paths).
using System;

namespace SFB
{
    public static class StandaloneFileBrowser
    {
        /// <summary>Chooses the files: (title, directory, extensions, multiselect) -> paths, empty when cancelled.</summary>
        public static Func<string, string, ExtensionFilter[], bool, string[]> OpenFilePanelHandler;

        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            return OpenFilePanelHandler != null ? OpenFilePanelHandler(title, directory, extensions, multiselect) ?? new string[0] : new string[0];
        }
    }
}
