namespace TellaDor.Services.Interop
{
    /// <summary>
    /// Error groups of the interop with the training-management server.
    /// </summary>
    public enum ERROR_GROUP
    {
        INVOKE_WEBSERVICE = 30
    }
}
