using System.IO;
using System.Text;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Configuration {
	/// <summary>
	/// Access to the data files that a player build ships protected (the parameter databases and exercise templates).
	/// The protection scheme of the original build is not part of these sources: this port ships and writes those
	/// files as plain UTF-8 XML, so reading returns the text of the file and writing copies it.
	/// </summary>
	public static class Encryption {
		public static string ReadEncryptedFile_ToString(string path) {
			return File.ReadAllText(path, Encoding.UTF8);
		}

		public static void CreateEncryptedFile(string sourcePath, string destinationPath) {
			if(Path.GetFullPath(sourcePath) != Path.GetFullPath(destinationPath)) {
				File.Copy(sourcePath, destinationPath, true);
			}
		}
	}
}
