using System.IO;
using System.Linq;
using TellaDor.Log;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class LogTests
    {
        [Fact]
        public void TheRunLogIsWrittenTaggedAndMovedUnderTheHwidWhenClosed()
        {
            var unityHandler = Debug.unityLogger.logHandler;
            var dataPath = Application.persistentDataPath;
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "log-" + Path.GetRandomFileName());
            Directory.CreateDirectory("Temp");
            try
            {
                var logger = new ExtendedLogger(new FileLogHandler());
                logger.Log("Orchestrator", "plugin ready");
                logger.LogError("Orchestrator", "plugin failed");
                logger.LogException(new System.InvalidOperationException("plugin threw"));
                var runLog = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "logs"), "simuplatform_*.tmplog").Single();

                logger.HWID = "HW1234";
                logger.CloseLogger();

                Assert.False(File.Exists(runLog));
                var closed = Path.Combine("Temp", Path.GetFileNameWithoutExtension(runLog).Replace("simuplatform", "HW1234") + ".smklog");
                var lines = File.ReadAllLines(closed);
                File.Delete(closed);
                Assert.Contains(lines, l => l.EndsWith("[Log] [Orchestrator] plugin ready"));
                Assert.Contains(lines, l => l.EndsWith("[Error] [Orchestrator] plugin failed"));
                Assert.Contains(lines, l => l.EndsWith("[Exception] System.InvalidOperationException: plugin threw"));
            }
            finally
            {
                Debug.unityLogger.logHandler = unityHandler;
                Application.persistentDataPath = dataPath;
            }
        }
    }
}
