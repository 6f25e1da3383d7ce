/*
 * On entering the state, closes the active logger, then renames leftover temporary log files to
 * the .smklog extension inside a Temp folder, and finishes.
 */
using HutongGames.PlayMaker;
using TellaDor.Log;
using System;
using System.Collections.Generic;
using System.IO;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Log")]
    public class CloseLogAction : FsmStateAction
    {
        #region Public Methods

        public override void OnEnter()
        {
            base.OnEnter();
            // The logger is closed before the temporary files are moved.
            Singleton<LogManager>.Instance.GetLogger().CloseLogger();
            CloseOldLogFiles();
            Finish();
        }

        #endregion Public Methods

        #region Private Methods

        private void CloseOldLogFiles()
        {
            string logTempDir = FileLogHandler.TempLogPath();
            // Relative path, so both the destination and the move resolve against the process's
            // current directory.
            string logCloseDir = "Temp";

            DirectoryInfo dirLog = new DirectoryInfo(logTempDir);
            List<FileInfo> list = new List<FileInfo>();

            // A missing directory throws DirectoryNotFoundException, which is an IOException, so
            // the list stays empty and nothing is moved.
            try
            {
                list.AddRange(dirLog.GetFiles("*.tmplog"));
            }
            catch (IOException)
            {
            }

            foreach (FileInfo i in list)
            {
                // Every "tmplog" in the name is replaced. For example, run1.tmplog moves to
                // Temp/run1.smklog.
                string fileCloseDest = Path.Combine(logCloseDir, i.Name.Replace("tmplog", "smklog"));
                File.Move(i.FullName, fileCloseDest);
            }
        }

        #endregion Private Methods
    }
}
