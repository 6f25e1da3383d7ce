using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// The traffic intensity actions (RewiredActions.Traffic_TrafficIntensity*) that the simulator's traffic follows:
    /// the instructor's traffic panel presses them on the simulator (PI_EVENT, the "Net" controller); each sets the
    /// intensity that the panel's buttons stand for (none, few, medium, many: 0, 0.33, 0.66, 1).
    /// </summary>
    public partial class TrafficService
    {
        private Dictionary<int, Action<InputEventData>> _intensityActions;

        private void InitInput()
        {
            if (simMode.IsInstructorMode())
            {
                return;
            }

            _intensityActions = new Dictionary<int, Action<InputEventData>>
            {
                { RewiredActions.Traffic_TrafficIntensityNone, data => TrafficIntensity = 0f },
                { RewiredActions.Traffic_TrafficIntensityLow, data => TrafficIntensity = 0.33f },
                { RewiredActions.Traffic_TrafficIntensityMid, data => TrafficIntensity = 0.66f },
                { RewiredActions.Traffic_TrafficIntensityHigh, data => TrafficIntensity = 1f },
            };

            foreach (var action in _intensityActions)
            {
                _inputService.SubscribeButtonPressed(action.Value, action.Key);
            }
        }

        private void DisposeInput()
        {
            if (_intensityActions == null)
            {
                return;
            }

            foreach (var action in _intensityActions)
            {
                _inputService.UnsubscribeButtonPressed(action.Value, action.Key);
            }

            _intensityActions = null;
        }
    }
}
