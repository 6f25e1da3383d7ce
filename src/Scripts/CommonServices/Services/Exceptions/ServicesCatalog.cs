namespace TellaDor.Exceptions
{
    /// <summary>
    /// Services as error codes of the instrumented simulation errors: the service whose data was missing.
    /// </summary>
    public enum ServicesCatalog
    {
        DataBusService = 1
    }
}
