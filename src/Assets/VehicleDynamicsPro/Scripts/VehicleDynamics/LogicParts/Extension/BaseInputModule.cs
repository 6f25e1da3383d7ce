/*
 * Provides the shared base for vehicle input modules: Init stores the vehicle and the input
 * service, and subclasses override FixedUpdate, Update and Dispose as needed. IsReady latches to
 * true once the input service is present. The SetListValue helpers scan a list of action-to-value
 * bindings and forward the value of the first binding pressed this frame, either to the
 * overridable SetValue or to a caller's delegate.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;

namespace VehicleDynamics.Input
{
    public abstract class BaseInputModule
    {
        public bool enabled;
        protected IVehicle vehicle;
        protected IInputService inputService;
        protected bool isReady = false;

        /// <summary>
        /// Binds one action to an integer value; SetListValue sends the value when that action's
        /// button goes down.
        /// </summary>
        [Serializable]
        public class InputToValue
        {
            public string name;
            [Rewired.ActionIdProperty(typeof(RewiredActions))]
            public int actionId;
            public int value;

            public InputToValue(string name, int value, int actionId)
            {
                this.name = name;
                this.value = value;
                this.actionId = actionId;
            }
        }

        [Serializable]
        public class SeveralInputToValue
        {
            public string name;
            [Rewired.ActionIdProperty(typeof(RewiredActions))]
            public int[] actionsId;
            public int value;
        }

        public virtual void Init(IVehicle v, IInputService inputService)
        {
            this.vehicle = v;
            this.inputService = inputService;
        }

        public virtual void FixedUpdate()
        {
        }

        public virtual void Update()
        {
        }

        public virtual bool IsReady()
        {
            // Once the flag is true it is never re-evaluated, so a later loss of the input service
            // isn't seen here.
            if (isReady == false)
            {
                isReady = ObjectUtil.IsNotNull(inputService);
            }
            return isReady;
        }

        protected void SetListValue(List<InputToValue> inputList, int id)
        {
            foreach (InputToValue io in inputList)
            {
                // Only the first matching entry in list order is applied per frame; later entries
                // pressed in the same frame are ignored.
                if (IsButtonDown(io.actionId))
                {
                    SetValue(id, io.value);
                    return;
                }
            }
        }

        protected void SetListValue(List<InputToValue> inputList, Action<int> doWithValue)
        {
            foreach (InputToValue io in inputList)
            {
                if (IsButtonDown(io.actionId))
                {
                    doWithValue(io.value);
                    return;
                }
            }
        }

        /// <summary>
        /// Does nothing here, so SetListValue with an id writes nothing unless a subclass overrides
        /// this.
        /// </summary>
        protected virtual void SetValue(int idValue, int value)
        {

        }

        protected bool IsButtonDown(int actionId)
        {
            return inputService.GetButtonDown(actionId);
        }

        protected bool IsButton(int actionId)
        {
            return inputService.GetButton(actionId);
        }

        public virtual void Dispose()
        {
        }
    }
}
