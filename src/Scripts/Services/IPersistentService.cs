using System;

namespace TellaDor.Services
{
    /// <summary>
    /// Scene service that keeps a trace file of the exercise: each written object adds one line.
    /// </summary>
    public interface IPersistentService : ISceneService, IDisposable
    {
        /// <summary>
        /// Writes the persistent representation of data as a new line of the trace.
        /// </summary>
        void WriteTrace(IPersistent data);
    }
}
