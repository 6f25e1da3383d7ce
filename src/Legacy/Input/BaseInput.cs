/*
 * Drives a set of input modules from one Unity component. Zenject calls Init, which gathers the
 * modules through GetInputModules, injects each one and caches the count. SetUserVehicle later
 * hands the vehicle dynamics and the input service to every module. Update, FixedUpdate and
 * OnDestroy forward to each module in array order. Init must run before SetUserVehicle, because
 * the module array and count are only filled there.
 */
namespace VehicleDynamics.Input
{
    using System.Linq;
    using JetBrains.Annotations;
    using TellaDor.Services;
    using TellaDor.Vehicles;
    using UnityEngine;
    using Zenject;
    
    
    public abstract class BaseInput : MonoBehaviour, IUserVehicleReliant
    {
        protected IVehicle vehicle;
        protected IInputService inputService;

        private BaseInputModule[] inputModules;
        /// <summary>
        /// Stays 0 until Init runs, so the per-frame and destroy loops do nothing before injection.
        /// </summary>
        private int inputModuleCount;

        [Inject]
        public virtual void Init(DiContainer container, IInputService input)
        {
            inputService = input;
            inputModules = GetInputModules();
            inputModuleCount = inputModules.Length;
            for (int i = 0; i < inputModuleCount; i++)
            {
                container.Inject(inputModules[i]);
            }

            DetermineEnabled();
        }

        protected virtual BaseInputModule[] GetInputModules()
        {
            return ReflectionUtils.GetAllFields<BaseInputModule>(this).Where(inputModule => inputModule.enabled).ToArray();
        }

        public void SetUserVehicle(IUserVehicle userVehicle)
        {
            vehicle = userVehicle.Dynamics;
            // Subclass setup runs before DetermineEnabled, so the enabled check can use state that
            // the setup assigns.
            InternalInit(userVehicle.Dynamics);
            DetermineEnabled();

            for (int i = 0; i < inputModuleCount; i++)
            {
                inputModules[i].Init(vehicle, inputService);
            }
        }

        protected virtual void InternalInit(IVehicle vehicle)
        {
        }

        protected virtual void DetermineEnabled()
        {
        }

        protected virtual void Update()
        {
            for (int i = 0; i < inputModuleCount; i++)
            {
                inputModules[i].Update();
            }
        }

        protected virtual void FixedUpdate()
        {
            for (int i = 0; i < inputModuleCount; i++)
            {
                inputModules[i].FixedUpdate();
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < inputModuleCount; i++)
            {
                inputModules[i].Dispose();
            }
        }
    }
}
