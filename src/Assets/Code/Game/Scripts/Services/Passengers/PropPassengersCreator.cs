/*
 * Places static prop passengers on a list of places and shows a share of them. Create acquires one
 * passenger per place from the factory, copies the place's transform onto it and parks it under a
 * disabled parent. Enable moves passengers by index between an enabled parent and the disabled
 * parent, and gives each enabled one its place's pose. Dispose returns every passenger to the
 * factory.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TellaDor.Services.Passengers
{
    public class PropPassengersCreator: IEnumerable<PassengerDescriptor>
    {
        private PassengerDescriptor[] passengers;
        /// <summary>
        /// Matched to passengers by index: passenger i always stands at places[i].
        /// </summary>
        private readonly IList<PlaceDescriptor> places;
        private readonly IPassengerFactoryService factory;
        private readonly Transform root;
        /// <summary>
        /// Fixed from places.Count at construction, so places added later are ignored.
        /// </summary>
        private readonly int passengersCount;

        private Transform enabledParent;
        private Transform disabledParent;

        public static PropPassengersCreator Create(IList<PlaceDescriptor> places, IPassengerFactoryService factory, Transform root)
        {
            PropPassengersCreator propPassengersCreator = new PropPassengersCreator(places, factory, root);
            propPassengersCreator.Create();
            return propPassengersCreator;
        }
        
        private PropPassengersCreator(IList<PlaceDescriptor> places, IPassengerFactoryService factory, Transform root)
        {
            this.places = places;
            this.factory = factory;
            this.root = root;
            passengersCount = places.Count;
        }

        private void Create()
        {
            passengers = new PassengerDescriptor[passengersCount];
            enabledParent = TransformUtils.CreateChild(root, "Prop Passengers Enabled");
            disabledParent = TransformUtils.CreateChild(root, "Prop Passengers Disabled");
            enabledParent.SetParent(root);
            disabledParent.SetParent(root);
            // Parenting under this inactive object hides the passengers without disabling them one
            // by one.
            disabledParent.gameObject.SetActive(false);
            for (int i = 0; i < passengersCount; i++)
            {
                var place = places[i];
                var passenger = factory.AcquirePropPassenger(place.Type);
                // The pose is not applied here; Enable sets it through the passenger's Animation.
                TransformUtils.CopyTransform(passenger.transform, place.transform);
                passenger.gameObject.name = string.Format("Prop_Passenger_{0}", i);
                passenger.transform.SetParent(disabledParent);
                passengers[i] = passenger;
            }
        }

        public void Enable(float percentage)
        {
            percentage = Mathf.Clamp01(percentage);
            // For example, 10 places at 0.34 gives RoundToInt(3.4) = 3, so passengers 0, 1 and 2
            // are shown and 3 to 9 are hidden. The choice always starts from index 0 and is not
            // random.
            int count = Mathf.RoundToInt(passengersCount * percentage);
            for (var i = 0; i < count; i++)
            {
                Enable(i);
            }
            for (var i = count; i < passengersCount; i++)
            {
                Disable(i);
            }
        }

        private void Enable(int index)
        {
            var passenger = passengers[index];
            passenger.transform.SetParent(enabledParent);
            var place = places[index];
            // The pose is applied again each time, even if the passenger was already enabled.
            passenger.Animation.Set(place.pose);
        }

        private void Disable(int index)
        {
            passengers[index].transform.SetParent(disabledParent);
        }

        public void Dispose()
        {
            // Destroys in reverse index order through the factory, then drops the array, so
            // enumerating after Dispose has no array to read.
            for (int i = passengersCount-1; i >= 0; i--)
            {
                factory.DestroyPassenger(passengers[i]);
            }
            passengers = null;
        }

        public IEnumerator<PassengerDescriptor> GetEnumerator()
        {
            return ((IEnumerable) passengers).Cast<PassengerDescriptor>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
