using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// Logic object of a dynamic passenger (the body is its child). Its FSM walks the passenger in and out of the
    /// bus; it remembers the passenger's type, animation controller and the place it holds.
    /// </summary>
    public class Passenger : MonoBehaviour, IPassenger
    {
        private Place place;

        public PassengerType Type { get; private set; }

        public IPassengerAnimationController Animation { get; private set; }

        public Place Place
        {
            get { return place; }
        }

        public void Setup(IPassengerAnimationController animation, PassengerType type)
        {
            Animation = animation;
            Type = type;
        }

        public void ReservePlace(Place place)
        {
            if (this.place == place)
            {
                return;
            }

            ReleasePlace();
            if (ObjectUtil.IsNotNull(place) && place.Reserve(this))
            {
                this.place = place;
            }
        }

        public void ReleasePlace()
        {
            if (ObjectUtil.IsNull(place))
            {
                return;
            }

            place.Release(this);
            place = null;
        }

        private void OnDestroy()
        {
            ReleasePlace();
        }
    }
}
