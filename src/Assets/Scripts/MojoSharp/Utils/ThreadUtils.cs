using System.Threading;

namespace MojoSharp.Utils
{
    // Waits of the script thread (never called from the Unity main thread)
    public static class ThreadUtils
    {
        // Sleep the calling thread the given milliseconds
        public static void Sleep(int milliseconds)
        {
            if (milliseconds > 0)
            {
                Thread.Sleep(milliseconds);
            }
        }

        // Sleep the calling thread the given seconds
        public static void Sleep(float seconds)
        {
            Sleep((int)(seconds * 1000));
        }

        // Block until another thread sets the flag to true, checking it every checkMilliseconds
        public static void WaitUntilTrue(ref bool flag, int checkMilliseconds)
        {
            while (!Volatile.Read(ref flag))
            {
                Thread.Sleep(checkMilliseconds > 0 ? checkMilliseconds : 1);
            }
        }
    }
}
