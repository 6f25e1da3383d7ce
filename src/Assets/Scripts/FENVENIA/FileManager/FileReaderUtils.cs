/*
 * Reads a binary file through one static BinaryReader shared by every caller, so only one file can
 * be open for reading at a time. Callers open a file, read values until EndOfFile reports true,
 * then close it. ReadVector3, ReadRect and ReadColor pull consecutive floats, so reads must follow
 * exactly the order in which FileWriterUtils wrote them.
 */
using System;
using UnityEngine;
using System.IO;

namespace FENVENIA.FileManager
{

	public class FileReaderUtils
	{

		private static BinaryReader reader;

		/// <summary>
		/// Any file already open is closed first. If opening throws for any reason, the reader is
		/// cleared and false is returned instead of the exception.
		/// </summary>
		public static bool OpenFile(string fullPath)
		{
			if (IsOpen())
			{
				CloseFile();
			}

			try
			{
				reader = new BinaryReader(File.Open(fullPath, FileMode.Open));
			}
			catch (Exception)
			{
				reader = null;
				return false;
			}

			return IsOpen();
		}

		public static bool OpenFile(string fileName, string extension)
		{
			if (IsOpen())
			{
				CloseFile();
			}

			try
			{
				reader = new BinaryReader(File.Open(FileUtils.Path(fileName, extension), FileMode.Open));
			}
			catch (Exception)
			{
				reader = null;
				return false;
			}

			return IsOpen();
		}

		public static bool IsOpen()
		{
			return reader != null;
		}

		/// <summary>
		/// True once the position reaches the stream length. This needs an open file, because a
		/// null reader throws here.
		/// </summary>
		public static bool EndOfFile()
		{
			return reader.BaseStream.Position == reader.BaseStream.Length;
		}

		public static string ReadString()
		{
			return reader.ReadString();
		}

		public static bool ReadBool()
		{
			return reader.ReadBoolean();
		}

		public static float ReadFloat()
		{
			return reader.ReadSingle();
		}

		public static int ReadInt()
		{
			return reader.ReadInt32();
		}

		public static Vector3 ReadVector3()
		{
			return new Vector3(ReadFloat(), ReadFloat(), ReadFloat());
		}

		/// <summary>
		/// Reads four floats as x, y, width and height, the order FileWriterUtils.Write(Rect)
		/// writes them.
		/// </summary>
		public static Rect ReadRect()
		{
			return new Rect(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
		}

		public static Color ReadColor()
		{
			return new Color(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
		}

		public static void CloseFile()
		{
			// Clearing the field lets IsOpen report false afterwards.
			reader.Close();
			reader = null;
		}

	}

}
