namespace TellaDor.Services.Interop
{
    /// <summary>
    /// How a login ended: the student goes on to the menu, has a scheduled exercise, or the login failed.
    /// </summary>
    public enum LOGIN_CODES
    {
        LOGIN_CONTINUE,
        LOGIN_SCHEDULED,
        LOGIN_ERROR
    }
}
