namespace TellaDor.Vehicles
{
    /// <summary>
    /// A behaviour on the user vehicle root, driven by UserVehicleBehaviourManager through the vehicle's life
    /// (init, settings, frames, respawn, dispose).
    /// </summary>
    public interface IUserVehicleBehaviour
    {
        void InitMyself();

        void InitWithDependencies(IContainer container);

        void ApplySerializedSettings();

        void ApplyParsedSettings();

        void OnUpdate();

        void OnFixedUpdate();

        void StartSpawn();

        void EndSpawn();

        void Dispose();
    }
}
