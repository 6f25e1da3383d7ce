using System;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Scene service that tells the infractions and praxis errors the driver commits during the exercise.
    /// </summary>
    public interface IInfractionService : ISceneService
    {
        /// <summary>
        /// Infractions of this category committed so far (-1 when this station does not know).
        /// </summary>
        int Count(Category category);

        void SubscribeAnyInfraction(Action<InfractionEventData> callback);

        void UnSubscribeAnyInfraction(Action<InfractionEventData> callback);
    }
}
