namespace VehicleDynamics
{
    /// <summary>
    /// Running integral of a rate sampled once a step, by the trapezoidal rule: each step adds the mean of the
    /// previous and the current sample times the step's duration.
    /// </summary>
    public class TrapezoidalQuadrature
    {
        float lastValue;
        bool hasLastValue;

        /// <summary>
        /// Area accumulated since the creation.
        /// </summary>
        public float SumArea { get; private set; }

        /// <summary>
        /// Adds the sample value taken deltaTime after the previous one.
        /// </summary>
        public void Update(float value, float deltaTime)
        {
            if (hasLastValue)
            {
                SumArea += 0.5f * (lastValue + value) * deltaTime;
            }
            lastValue = value;
            hasLastValue = true;
        }
    }
}
