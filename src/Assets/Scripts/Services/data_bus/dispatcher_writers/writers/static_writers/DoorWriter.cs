/*
 * Publishes door state for the main vehicle and its trailers to the data bus. Create gathers the
 * door collection of the main vehicle and of each trailer that has one. The constructor subscribes
 * to every collection's toggle event, so the flattened per-door array is rewritten on each toggle.
 * Write polls the front-door, blocked and back-door signals on each call. Dispose must be called
 * to remove the subscriptions.
 */
using System.Collections.Generic;
using System.Linq;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{

    public class DoorsWriter : IBusWriter
    {
        private IDataBusService bus;
        /// <summary>
        /// Null when the main vehicle has no door collection; Write then skips the front-door and
        /// blocked signals.
        /// </summary>
        private IDoorCollection doorsOfMainVehicle;
        private IDoorCollection[] doorsOfTrailers;
        private IDoorCollection[] allDoors;
        /// <summary>
        /// One slot per door across allDoors, main vehicle first and then trailers in service
        /// order. It is sized once from the summed Count, so a bus with 2 doors and two trailers
        /// with 1 door each gives 4 slots.
        /// </summary>
        private bool[] doorsState;

        /// <summary>
        /// Returns null when neither the main vehicle nor any trailer has a door collection. A
        /// setup with doors only on trailers still yields a writer, with doorsOfMainVehicle null.
        /// </summary>
        public static DoorsWriter Create(IDataBusService bus, IVehicleService vehicleService)
        {
            List<IDoorCollection> doorsOfAllVehicle = new List<IDoorCollection>();
            List<IDoorCollection> doorsTrailer = new List<IDoorCollection>();

            IDoorCollection doorsOfBaseVehicle = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IDoorCollection>();
            if(doorsOfBaseVehicle != null)
            {
                doorsOfAllVehicle.Add(doorsOfBaseVehicle);
            }

            foreach (IUserVehicle vehicle in vehicleService.Trailers)
            {
                IDoorCollection doorsOf = vehicle.Dynamics.GetInteriorComponent<IDoorCollection>();
                if (doorsOf != null)
                {
                    doorsOfAllVehicle.Add(doorsOf);
                    doorsTrailer.Add(doorsOf);
                }
            }

            if (doorsOfAllVehicle.Count > 0)
            {
                IDoorCollection[] doorsOfTrailer = doorsTrailer.ToArray(); doorsTrailer.Clear(); doorsTrailer = null;
                IDoorCollection[] doorsOfAll = doorsOfAllVehicle.ToArray(); doorsOfAllVehicle.Clear(); doorsOfAllVehicle = null;
                return new DoorsWriter(bus, doorsOfBaseVehicle, doorsOfTrailer, doorsOfAll);
            }
            return null;
        }

        public DoorsWriter(IDataBusService bus, IDoorCollection doorsOfMainVehicle, IDoorCollection[] doorsOfTrailers, IDoorCollection[] allDoors)
        {
            this.bus = bus;
            this.doorsOfMainVehicle = doorsOfMainVehicle;
            this.doorsOfTrailers = doorsOfTrailers;
            this.allDoors = allDoors;
            int count = allDoors.Sum(x=>x.Count);
            doorsState = new bool[count];

            foreach(IDoorCollection doors in allDoors)
            {
                doors.OnDoorToggled += OnDoorToogle;
            }
            // Runs the handler once with index 0 and a closed door, so the bus gets the initial
            // door array and IsTrailerDoorOpen false before any real toggle.
            OnDoorToogle(0, new Door(false));            
        }

        /// <summary>
        /// Shared handler for every collection's toggle. It refreshes the whole array from all
        /// collections rather than only the toggled door, then publishes it.
        /// </summary>
        private void OnDoorToogle(int index, Door door)
        {
            UpdateDoorsState();
            bus.Write(DataBusKey.Doors, doorsState);
            // Any toggle reported with index 0, from whichever collection raised it, sets
            // IsTrailerDoorOpen to that door's state.
            if (index == 0)
            {//regular doors are special, as they have a dedicated interface signal.
                bus.Write(DataBusKey.IsTrailerDoorOpen, door.IsOpen);
            }
        }

        private void UpdateDoorsState()
        {
            // k keeps counting across collections, so each door keeps the same slot on every
            // refresh, in the order of allDoors.
            int k = 0;
            foreach (IDoorCollection doors in allDoors)
            {
                foreach (bool doorstate in doors.DoorsState)
                {
                        doorsState[k] = doorstate; k++;
                }
            }

        }

        public void Write()
        {
            if (doorsOfMainVehicle != null)
            {
                bus.Write(DataBusKey.BusFrontDoor, doorsOfMainVehicle.IsMainDoorOpen());
                // One signal covers both doors: it is true if either the main or the secondary
                // door of the main vehicle is blocked.
                bus.Write(DataBusKey.BlockedDoor, doorsOfMainVehicle.IsMainDoorBlocked || doorsOfMainVehicle.IsSecondaryDoorBlocked);
            }
            WriteBackDoor();
        }

        private void WriteBackDoor()
        {
            // The main vehicle's back doors count only if it has more than one door; otherwise the
            // trailers decide.
            bool isMainDoorVehicleBackDoorOpen = doorsOfMainVehicle != null && doorsOfMainVehicle.DoorsState.Count() > 1 && doorsOfMainVehicle.IsSecondaryDoorsOpen();
            if (isMainDoorVehicleBackDoorOpen)
            {
                bus.Write(DataBusKey.BusBackDoors, true);
            } else
            {
                bool isOnAnyTrailer = false;
                // Any open door on any trailer makes BusBackDoors true. The break leaves only the
                // inner loop, so later trailers are still scanned.
                for (int j = 0; j < doorsOfTrailers.Length; j++)
                {
                    IDoorCollection doorsOfTrailer = doorsOfTrailers[j];
                    for (int i = 0; i < doorsOfTrailer.DoorsState.Length; i++)
                    {
                        if (doorsOfTrailer.DoorsState[i])
                        {
                            isOnAnyTrailer = true;
                            break;
                        }
                    }
                }

                bus.Write(DataBusKey.BusBackDoors, isOnAnyTrailer);
            }
        }


        /// <summary>
        /// This must be the last call. It sets doorsOfTrailers to null, and Write reads that field.
        /// </summary>
        public void Dispose()
        {
            foreach (IDoorCollection doors in allDoors)
            {
                doors.OnDoorToggled -= OnDoorToogle;
            }
            doorsOfTrailers = null;
            allDoors = null;
        }

        



    }
}
