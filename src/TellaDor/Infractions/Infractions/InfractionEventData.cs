using System;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// One infraction committed by the driver, as the infraction service hands it to its subscribers.
    /// </summary>
    [Serializable]
    public class InfractionEventData
    {
        /// <summary>Which infraction.</summary>
        public InfractionId Id { get; private set; }

        /// <summary>Infraction or praxis (driving error).</summary>
        public Category Category { get; private set; }

        /// <summary>Times this infraction has been committed in the exercise so far (-1 when not known).</summary>
        public int Count { get; private set; }

        /// <summary>Localization key of the text that describes the infraction.</summary>
        public string LocutionKey { get; private set; }

        /// <summary>Exercise time of the infraction, in seconds (-1 when not known).</summary>
        public float Time { get; private set; }

        public InfractionEventData(InfractionId id, Category category, int count, string locutionKey, float time)
        {
            Id = id;
            Category = category;
            Count = count;
            LocutionKey = locutionKey;
            Time = time;
        }

        public override string ToString()
        {
            return string.Format("[InfractionEventData: Id={0}, Category={1}, Count={2}, LocutionKey={3}, Time={4}]", Id, Category, Count, LocutionKey, Time);
        }
    }
}
