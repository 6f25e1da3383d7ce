namespace TellaDor.Services
{
    /// <summary>
    /// The result of a SimFleet operation (HWID, serial number, check sim).
    /// </summary>
    public delegate void SimFleetOperationResult(WSResult result);
}
