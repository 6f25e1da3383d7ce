using System;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// A writer of the data bus: DataBusWriter calls Write every frame to copy the values of its source
    /// (a vehicle component, a service...) to the bus, and Dispose when the exercise ends.
    /// </summary>
    public interface IBusWriter : IDisposable
    {
        void Write();
    }
}
