namespace InputUtilities
{
    /// <summary>
    /// Input actions of the bus door buttons (front = main door, back = secondary doors).
    /// </summary>
    public enum BusButtons
    {
        DOORFRONT = RewiredActions.Special_Systems_MainDoor,
        DOORBACK = RewiredActions.Special_Systems_SecondaryDoors
    }
}
