/*
 * Builds file paths one folder above a base directory and matches file extensions without regard
 * to case.
 */
using UnityEngine;

namespace FENVENIA.FileManager
{

	public static class FileUtils
	{

		public static string Path(string fileName, string extension)
		{
			// For fileName "Layout" and extension "pdlt", this gives "<dataPath>/../Layout.pdlt",
			// which is the parent of the data folder.
			return string.Format("{0}/../{1}.{2}", Application.dataPath, fileName, extension);
		}

		public static string Path(string path, string fileName, string extension)
		{
			return string.Format("{0}/../{1}.{2}", path, fileName, extension);
		}

		public static bool HasExtension(this string value, string extension)
		{
			// The dot is prepended, so "a.PDLT" matches "pdlt" but "apdlt" does not.
			return value.ToLowerInvariant().EndsWith("." + extension.ToLowerInvariant());
		}

	}

}
