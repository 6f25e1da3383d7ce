using TellaDor.Log;

namespace TellaDor.Util
{
    /// <summary>
    /// Logging facade that takes the place of UnityEngine.Debug (`using Debug = TellaDor.Util.Debug;`):
    /// the messages go to the simulator's logger instead of Unity's console.
    /// </summary>
    public static class Debug
    {
        private const string TAG = "Debug";

        public static void Log(object message)
        {
            LogManager.Instance.GetLogger().Log(TAG, message);
        }

        public static void LogWarning(object message)
        {
            LogManager.Instance.GetLogger().LogWarning(TAG, message);
        }

        public static void LogError(object message)
        {
            LogManager.Instance.GetLogger().LogError(TAG, message);
        }
    }
}
