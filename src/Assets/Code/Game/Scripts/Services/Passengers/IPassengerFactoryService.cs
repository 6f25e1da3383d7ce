using System.Collections.Generic;
using TellaDor.Services.Passengers;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Scene service that keeps the pool of passenger bodies (with their hair and clothes pieces) and wheelchairs,
    /// and hands out prop passengers (bodies placed on seats and stops) and dynamic passengers (a body under a
    /// passenger logic object that walks, boards and unboards).
    /// </summary>
    public interface IPassengerFactoryService : ISceneService
    {
        /// <summary>Takes a pooled body set up for the type (a handicapped one gets a wheelchair).</summary>
        PassengerDescriptor AcquirePropPassenger(PassengerType type);

        /// <summary>Takes a pooled body for the type and puts it under a new passenger logic object.</summary>
        IPassenger AcquirePassenger(PassengerType type);

        /// <summary>Gives the passenger's body (and wheelchair) back to the pool and destroys its logic object.</summary>
        void ReleasePassenger(IPassenger passenger);

        /// <summary>Destroys the body and its pieces.</summary>
        void DestroyPassenger(PassengerDescriptor passenger);

        /// <summary>Destroys the body of the passenger and its pieces.</summary>
        void DestroyPassenger(IPassenger passenger);

        /// <summary>The passenger prefabs the pool is filled from.</summary>
        List<PassengerDescriptor> GetPassengers();

        /// <summary>Every body of the pool.</summary>
        List<PassengerDescriptor> GetAllPassengers();

        /// <summary>The wheelchair prefab.</summary>
        GameObject GetWheelchair();
    }
}
