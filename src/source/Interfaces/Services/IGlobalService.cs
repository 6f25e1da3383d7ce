namespace TellaDor.Services
{
    /// <summary>
    /// Every global service adds GlobalInitialization on top of IService.
    /// </summary>
    public interface IGlobalService : IService
    {
        /// <summary>
        /// Method to handler global initilization of a service that is allocated outside the scene.
        /// Replaces Awake() for Services not placed in Scene.
        /// </summary>
        void GlobalInitialization ();
    }
}
