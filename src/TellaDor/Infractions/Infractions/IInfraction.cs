using System;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// A detector of one infraction (or praxis error) of the driver. The infraction service calls Init once the
    /// vehicle is ready and listens to OnInfraction.
    /// </summary>
    public interface IInfraction
    {
        InfractionId infractionId { get; }

        Category Category { get; }

        /// <summary>
        /// Times the infraction has been committed in the exercise.
        /// </summary>
        int EventCount { get; }

        event Action<IInfraction> OnInfraction;

        void Init();

        /// <summary>
        /// True while the driver is committing the infraction.
        /// </summary>
        bool IsInfringing();

        void Dispose();
    }
}
