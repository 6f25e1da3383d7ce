namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// A MonoBehaviour part of a ConfigurableVehicle: wired in three steps by ConfigurableVehicle.Init, then ticked each frame.
    /// </summary>
    public interface IVehicleComponent : IContainer
    {
        void Init();

        void InjectDependencies(IContainer container);

        void InitWithDependencies();

        void OnUpdate();

        void OnFixedUpdate();

        void RefreshDependencies();

        void OnStartSpawn();

        void OnFinishSpawn();
    }
}
