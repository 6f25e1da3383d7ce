/*
 * Base for the input modules: Init looks up the vehicle's interior component of type T, calls the
 * subscribe hook and sets isReady, and Dispose calls the unsubscribe hook. Subclasses override
 * Update to read the input service and write to the component.
 */
using System;
using Zenject;
using TellaDor.Services;

namespace VehicleDynamics.Input {
    [Serializable]
    public class VehicleComponentInput<T> : BaseInputModule where T : class {
        protected T component;

        public override void Init(IVehicle v, IInputService inputService) {
            base.Init(v, inputService);
            component = v.GetInteriorComponent<T>();
            SubscribeToInputEvents();

            // isReady is computed once here, so toggling enabled later shows up in IsReady() but
            // not in this field.
            isReady = (inputService != null && enabled);
        }

        public override void Dispose() {
            UnsubscribeToInputEvents();
        }

        protected virtual void SubscribeToInputEvents() {

        }

        protected virtual void UnsubscribeToInputEvents() {

        }

        public override bool IsReady() {
            return base.IsReady() && enabled;
        }
    }
}
