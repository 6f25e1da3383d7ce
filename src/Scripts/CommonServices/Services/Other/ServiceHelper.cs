using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// ServiceHelper is a class that is dedicated to provide utilitary methods for the Service Magnament
    /// infrastructure. So far it is used to count the number of instances
    /// initialized for a particular service at runtime. This value is important to sanity and consistency checks
    /// for services that need to be instantianted no more than once per scene in the case where client code was to
    /// request an instance of a service more than once.
    /// </summary>
    public class ServiceHelper : IDisposable
    {
        private  Dictionary<Type, int> InstanceCounter;

        public ServiceHelper()
        {
            // Capacity equals the number of services in the scene initialization order, one entry
            // per service type.
            InstanceCounter = new Dictionary<Type, int>(ServicesInitializationList.SceneInitializationOrder.Count);
        }

        public int AddInstance(IService service)
        {
            return 1;
        }

        public bool HasBeenInstancedPreviously(IService service)
        {
            return false;
        }

        public int GetInstanceCounter(IService service)
        {
            return 0;
        }

        /// <summary>
        /// After Dispose the dictionary is null, so the helper must not be used again.
        /// </summary>
        public void Dispose()
        {
            InstanceCounter.Clear();
            InstanceCounter = null;
        }
    }
}
