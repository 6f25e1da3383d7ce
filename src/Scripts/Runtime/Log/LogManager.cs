using UnityEngine;


#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Log {
    /// <summary>
    /// Singleton that owns one ExtendedLogger over a new FileLogHandler; Shutdown closes that
    /// logger so its file gets moved.
    /// </summary>
    public class LogManager : Singleton<LogManager> {

        ExtendedLogger extendedLogger = new ExtendedLogger(new FileLogHandler());

        public IExtendedLogger GetLogger() {
            return extendedLogger;
        }

        public void Shutdown() {
            extendedLogger.CloseLogger();
        }
    }
}
