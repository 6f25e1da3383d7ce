namespace VehicleDynamics
{
    /// <summary>A component under the user vehicle that configures itself from the prefab settings once the vehicle is built.</summary>
    public interface ISerializedSettingsReceiver
    {
        void ApplySettings(SerializedSettings settings);
    }
}
