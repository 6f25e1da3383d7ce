namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// State of one breakdown of a vehicle: which one, and whether it is active now.
    /// The breakdown controller sends it to its subscribers each time it breaks down or is repaired.
    /// </summary>
    [System.Serializable]
    public class Breakdown
    {
        public Breakdown(Id id)
        {
            Id = id;
        }

        public Breakdown(Id id, bool isBrokenDown) : this(id)
        {
            IsBrokenDown = isBrokenDown;
        }

        public Id Id { get; private set; }

        public bool IsBrokenDown { get; set; }

        public override string ToString()
        {
            return string.Format("[Breakdown: Id={0}, IsBrokenDown={1}]", Id, IsBrokenDown);
        }
    }
}
