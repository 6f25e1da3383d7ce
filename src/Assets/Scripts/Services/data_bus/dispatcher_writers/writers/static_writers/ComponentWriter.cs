/*
 * Generic factory base for bus writers that mirror one interior component of a vehicle. Create
 * looks the component up and, only when it is found, builds the concrete writer and injects the
 * bus and component into its protected fields.
 */
using System.Collections.Generic;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public abstract class ComponentWriter<TComponent,TClass> where TComponent : class where TClass : ComponentWriter<TComponent,TClass>, new()
    {
        protected TComponent component;
        protected IDataBusService bus;
        
        private void Inject (IDataBusService bus, TComponent component)
        {
            this.component = component;
            this.bus = bus;
        }

        /// <summary>
        /// Returns null when the vehicle has no component of type TComponent, so callers must treat
        /// null as "no writer".
        /// </summary>
        public static TClass Create(IDataBusService bus, IVehicle vehicle)
        {
            TComponent component = vehicle.GetInteriorComponent<TComponent>();

            if (component == null)
                return null;

            TClass instance = new TClass();
            instance.Inject(bus, component);
            return instance;
        }
        
        /// <summary>
        /// Tries each vehicle in order and returns the writer for the first one that has the
        /// component, or null if none does or the sequence is empty.
        /// </summary>
        public static TClass CreateWithFirstFound(IDataBusService bus, IEnumerable<IUserVehicle> userVehicles)
        {
            foreach (IUserVehicle vehicle in userVehicles)
            {
                TClass instance = ComponentWriter<TComponent,TClass>.Create(bus, vehicle.Dynamics);
                if (instance != null)
                    return instance;
            }
            return null;
        }
    }
}
