/*
 * Writes binary values through one static BinaryWriter, the write-side counterpart of
 * FileReaderUtils. CreateFile must come first, then Write calls, then CloseFile, which flushes the
 * data. Vector3, Rect and Color are written as consecutive floats, so the reader's composite
 * methods can rebuild them in the same order.
 */
using UnityEngine;
using System.IO;

namespace FENVENIA.FileManager
{

    public class FileWriterUtils
    {

        private static BinaryWriter writer;

        public static void CreateFile(string fileName, string extension)
        {
            if (IsOpen())
            {
                CloseFile();
            }
            // FileMode.Create truncates an existing file. Unlike the reader, a failure to open
            // throws to the caller, and the writer stays null.
            writer = new BinaryWriter(File.Open(FileUtils.Path(fileName, extension), FileMode.Create));
        }

        public static bool IsOpen()
        {
            return writer != null;
        }

        public static void Write(string info)
        {
            writer.Write(info);
        }

        public static void Write(bool info)
        {
            writer.Write(info);
        }

        public static void Write(float info)
        {
            writer.Write(info);
        }

        public static void Write(int info)
        {
            writer.Write(info);
        }

        /// <summary>
        /// Writes x, y, z as three 4-byte floats, the order ReadVector3 expects.
        /// </summary>
        public static void Write(Vector3 info)
        {
            writer.Write(info.x);
            writer.Write(info.y);
            writer.Write(info.z);
        }

        public static void Write(Rect info)
        {
            Write(info.x);
            Write(info.y);
            Write(info.width);
            Write(info.height);
        }

        public static void Write(Color info)
        {
            Write(info.r);
            Write(info.g);
            Write(info.b);
            Write(info.a);
        }

        public static void CloseFile()
        {
            // Flushing before Close makes sure buffered bytes reach the file. Clearing the field
            // makes IsOpen report false.
            writer.Flush();
            writer.Close();
            writer = null;
        }

    }

}
