using System;

namespace TellaDor.Services.Passengers
{
    /// <summary>Drives the animators of a passenger body (pose, walking, pointing, grabbing...).</summary>
    public interface IPassengerAnimationController
    {
        event Action<PassengerAnimationController.PassengerParameter, bool> OnBoolParameterChanged;
        event Action<PassengerAnimationController.PassengerParameter, float> OnFloatParameterChanged;

        void SetBool(PassengerAnimationController.PassengerParameter param, bool value);

        void SetFloat(PassengerAnimationController.PassengerParameter param, float value);

        /// <summary>Sits down or stands up, and remembers the pose.</summary>
        void Set(Pose pose);

        /// <summary>Takes the remembered pose again (e.g. after the vehicle is respawned).</summary>
        void SetLastPose();
    }
}
