namespace TellaDor.Vehicles
{
    /// <summary>
    /// Old-style user vehicle behaviour, created in code by the user vehicle and ticked by BaseUserVehicle.Update/FixedUpdate.
    /// </summary>
    public interface IUserVehicleBehaviourDeprecated
    {
        void OnUpdate();

        void OnFixedUpdate();
    }
}
