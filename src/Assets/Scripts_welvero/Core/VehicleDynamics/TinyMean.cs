namespace VehicleDynamics {
    /// <summary>
    /// Running mean of the values added, without keeping them.
    /// </summary>
    public class TinyMean {
        private int _count;
        private float _mean;

        public float Mean => _mean;

        public void Add(float value) {
            _count++;
            _mean += (value - _mean) / _count;
        }
    }
}
