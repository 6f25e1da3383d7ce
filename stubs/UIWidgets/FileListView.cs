// Stand-in for UIWidgets' FileListView: a ListView of the paths of the directories and files in CurrentDirectory.
using System.IO;

namespace UIWidgets
{
    public class FileListView : ListViewCustom<ListViewItem, string>
    {
        private string currentDirectory;

        public string CurrentDirectory
        {
            get { return currentDirectory; }
            set
            {
                currentDirectory = value;
                var entries = new ObservableList<string>();
                if (Directory.Exists(value))
                {
                    entries.AddRange(Directory.GetDirectories(value));
                    entries.AddRange(Directory.GetFiles(value));
                }

                DataSource = entries;
            }
        }
    }
}
