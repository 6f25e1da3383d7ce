namespace TellaDor.Services
{
    using UnityEngine;

    /// <summary>
    /// The editor camera of the Training Manager scene: its view mode, its position, its Unity camera
    /// (for the world-space canvases of the editor panels) and the layers it shows.
    /// </summary>
    public interface ITmEditorCameraService
    {
        Camera GetCamera();

        /// <summary>
        /// Sends the "Start" event to the camera's FSM, which begins moving the camera.
        /// </summary>
        void Start();

        void ChangeCameraMode(TmCameraModes cameraMode);

        void UpdateCameraPosition(Vector3 vector3);

        /// <summary>
        /// Shows the layer if the camera hides it, hides it if it shows it.
        /// </summary>
        void ToggleCameraLayer(string layer);
    }
}
