/*
 * Implements IRearviewService without any rearviews. Readiness becomes true on scene
 * initialization and false at exercise end, and only scene initialization raises OnServiceReady.
 * Configuration queries return null, camera queries return an empty list, and the switch and add
 * calls do nothing.
 */
using TellaDor.HUD;
using TellaDor.SimulatorModes;
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;

namespace TellaDor.Services
{
    public class DummyRearviewService : AbstractService, IRearviewService
    {
        public DummyRearviewService(ServiceHelper serviceHelper) : base(serviceHelper)
        {
        }

        #region ISceneService
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }
        #endregion

        /// <summary>
        /// Neither switch event is raised by this class, because the switch methods have empty
        /// bodies.
        /// </summary>
        public event Action<bool> OnRightSwitched;
        public event Action<bool> OnLeftSwitched;

        public void AddRearview(RearviewDescriptor rearviewDescriptor)
        {
        }

        public RearviewConfiguration GetConfigurations()
        {
            // Callers of this implementation must cope with a null configuration.
            return null;
        }

        public void SwitchLeftRearviews(bool on)
        {
        }

        public void SwitchRightRearviews(bool on)
        {
        }

        public List<Camera> GetRearviewCameras()
        {
            // A new empty list is returned on each call, so callers can modify it freely.
            return new List<Camera>();
        }

        public void Dispose()
        {
        }

        public void Tick()
        {
        }
    }
}
