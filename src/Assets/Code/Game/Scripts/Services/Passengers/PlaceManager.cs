using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The places (seats and standing spots) of a vehicle, its children; passengers ask it for a free one.
    /// </summary>
    public class PlaceManager : MonoBehaviour
    {
        private Place[] places;

        public Place[] Places
        {
            get
            {
                if (places == null)
                {
                    places = GetComponentsInChildren<Place>(true);
                }
                return places;
            }
        }

        /// <summary>The free seat closest to origin; the closest free standing spot when every seat is taken.</summary>
        public Place GetBetterPlace(Vector3 origin)
        {
            Place seat = GetClosest(origin, true);
            return ObjectUtil.IsNotNull(seat) ? seat : GetClosest(origin, false);
        }

        /// <summary>The free place (seat or standing spot) closest to origin.</summary>
        public Place GetClosestPlace(Vector3 origin)
        {
            Place seat = GetClosest(origin, true);
            Place standing = GetClosest(origin, false);
            if (ObjectUtil.IsNull(seat))
            {
                return standing;
            }
            if (ObjectUtil.IsNull(standing))
            {
                return seat;
            }
            return Vector3.Distance(origin, seat.transform.position) <= Vector3.Distance(origin, standing.transform.position)
                ? seat
                : standing;
        }

        private Place GetClosest(Vector3 origin, bool seated)
        {
            Place result = null;
            float best = float.MaxValue;
            foreach (Place place in Places)
            {
                if (!place.IsFree || (place.Pose == Pose.SitDown) != seated)
                {
                    continue;
                }

                float distance = Vector3.Distance(origin, place.transform.position);
                if (distance < best)
                {
                    best = distance;
                    result = place;
                }
            }
            return result;
        }
    }
}
