using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A spot inside the vehicle for one passenger: a seat (Pose.SitDown) or a standing spot (Pose.StandUp). Its
    /// transform is where and how the passenger ends up. One passenger at a time can hold it.
    /// </summary>
    public class Place : MonoBehaviour
    {
        [SerializeField]
        private Pose pose;

        public Pose Pose
        {
            get { return pose; }
        }

        /// <summary>The passenger that holds the place; null when it is free.</summary>
        public IPassenger Occupant { get; private set; }

        public bool IsFree
        {
            get { return Occupant == null; }
        }

        /// <summary>Gives the place to the passenger; false when another passenger holds it.</summary>
        public bool Reserve(IPassenger passenger)
        {
            if (!IsFree && Occupant != passenger)
            {
                return false;
            }

            Occupant = passenger;
            return true;
        }

        /// <summary>Frees the place if the passenger holds it.</summary>
        public void Release(IPassenger passenger)
        {
            if (Occupant == passenger)
            {
                Occupant = null;
            }
        }
    }
}
