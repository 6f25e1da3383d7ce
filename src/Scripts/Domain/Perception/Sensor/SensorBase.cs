using System;

namespace Perception.Sensor
{
    /// <summary>
    /// A sensor of the vehicle's perception, serialized in the perception controller and ticked by it:
    /// it reads the stimuli given at Init and raises its own events. A disabled sensor does nothing.
    /// </summary>
    [Serializable]
    public abstract class SensorBase
    {
        public bool enabled = true;

        public abstract void Update();

        public abstract void FinalizeInScene();
    }
}
