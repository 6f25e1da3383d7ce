/*
 * Animates a snow plow's blades from the plow controller and keeps each plow object's colliders
 * matched to the blade mode. The constructor subscribes to mode changes and applies the current
 * mode once. OnUpdate sets blade yaw from each side's turn percentage and blade pitch from the
 * lift percentage, and Dispose removes the subscription.
 */
using UnityEngine;
using TellaDor.Vehicles;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;

namespace VehicleDynamics
{
    public class SnowPlowAnimationHandler : IUserVehicleBehaviourDeprecated
    {
        private ISnowPlow _snowPlow;
        private SnowPlowDescriptor _snowPlowDescriptor;
        private INetworkMessageService _networkMessageService;

        public SnowPlowAnimationHandler(ISnowPlow snowPlow, SnowPlowDescriptor snowPlowDescriptor, INetworkMessageService networkMessageService)
        {
            _snowPlow = snowPlow;
            _snowPlowDescriptor = snowPlowDescriptor;
            _networkMessageService = networkMessageService;

            _snowPlow.OnChangeBladeMode += OnChangeBladeMode;
            OnChangeBladeMode();
        }

        private void OnChangeBladeMode()
        {
            foreach (var snowPlowComponent in _snowPlowDescriptor.snowPlowObjects)
            {
                // Exactly one of the two colliders is active per plow object: the floating one in
                // floating mode and the normal one otherwise.
                snowPlowComponent._floatingModeCollider.SetActive(_snowPlow.IsInFloatingMode);
                snowPlowComponent._normalModeCollider.SetActive(!_snowPlow.IsInFloatingMode);
            }
            return;
        }

        private void SendIsFloatingModeMessage(bool value)
        {
            // Sends the value to the server as a SetSnowPlowFloatingMode message.
            _networkMessageService.ClientSendMessageToServer(NetMessageType.SetSnowPlowFloatingMode, new SingleBoolNetMessage(value));
        }

        public void OnUpdate()
        {
            RotateBlade();
            LiftBlade();
        }

        public void Dispose()
        {
            _snowPlow.OnChangeBladeMode -= OnChangeBladeMode;
        }

        private void RotateBlade()
        {
            foreach (var container in _snowPlowDescriptor.snowplowContainer.RotateLeftBladeContainer)
            {
                // The angle is the percentage times the span between the two limits, measured from
                // 0 rather than from RotationA. Limits 10 and -20 give a span of 30, so a
                // TurnPercentage of 0.5 sets y to 15 degrees, or -15 when Invert is set.
                var bladeOffset = Mathf.Abs(container.RotationA - container.RotationB);
                container.Component.transform.localEulerAngles =
                    new Vector3(
                        container.Component.transform.localEulerAngles.x,
                        _snowPlow.LeftBlade.TurnPercentage * bladeOffset * (container.Invert ? -1f : 1f),
                        container.Component.transform.localEulerAngles.z);
            }

            foreach (var container in _snowPlowDescriptor.snowplowContainer.RotateRightBladeContainer)
            {
                var bladeOffset = Mathf.Abs(container.RotationA - container.RotationB);
                container.Component.transform.localEulerAngles =
                    new Vector3(
                        container.Component.transform.localEulerAngles.x,
                        _snowPlow.RightBlade.TurnPercentage * bladeOffset * (container.Invert ? -1f : 1f),
                        container.Component.transform.localEulerAngles.z);
            }
        }

        private void LiftBlade()
        {
            foreach (var container in _snowPlowDescriptor.snowplowContainer.LiftBladeContainer)
            {
                var bladeOffset = Mathf.Abs(container.RotationA - container.RotationB);
                // Lift works the same way on the x angle and keeps the current y and z: a lift of
                // 0.2 over a 45 degree span gives 9 degrees.
                container.Component.transform.localEulerAngles =
                    new Vector3(
                        _snowPlow.LiftPercentage * bladeOffset * (container.Invert ? -1f : 1f),
                        container.Component.transform.localEulerAngles.y,
                        container.Component.transform.localEulerAngles.z);
            }
        }

        public void OnFixedUpdate()
        {
            
        }
    }
}
