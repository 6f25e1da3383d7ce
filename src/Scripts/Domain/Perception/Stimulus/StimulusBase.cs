using UnityEngine;

namespace Perception.Stimulus
{
    /// <summary>
    /// Something the driver has perceived (an entity seen, a bus stop, a priority signal, a traffic car...).
    /// The consciousness keeps it while it is refreshed by the sensors, and forgets it once it has not been
    /// refreshed for memoryTime seconds.
    /// </summary>
    public abstract class StimulusBase
    {
        public enum Type
        {
            Sight,
            BusStop,
            Traffic_Signal,
            Traffic_Vehicle,
            Traffic_Road,
            Traffic_Node
        }

        public const float DefaultMemoryTime = 1f;

        public readonly Type type;

        public float memoryTime;

        public float lastRefreshTime;

        protected StimulusBase(Type type, object source, float memoryTime = DefaultMemoryTime)
        {
            this.type = type;
            Source = source;
            this.memoryTime = memoryTime;
            lastRefreshTime = Time.time;
        }

        /// <summary>What produced the stimulus (usually the Transform of the perceived entity).</summary>
        public object Source { get; protected set; }

        public virtual string Name
        {
            get
            {
                Object unityObject = Source as Object;
                if (unityObject != null)
                    return unityObject.name;
                return Source == null ? "null" : Source.ToString();
            }
        }

        public bool IsSameSource(object source)
        {
            return Equals(Source, source);
        }

        public virtual bool ShouldBeForgotten()
        {
            if (Source is Object && (Object)Source == null)
                return true;
            return Time.time - lastRefreshTime > memoryTime;
        }

        /// <summary>Takes the latest values of the same stimulus perceived again.</summary>
        public virtual void Refresh(StimulusBase stimulus)
        {
            lastRefreshTime = Time.time;
        }

        public virtual void Update()
        {
        }
    }
}
