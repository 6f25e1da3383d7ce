namespace TellaDor.Services
{
    /// <summary>
    /// The Rewired map layouts that the keyboard can be put in, by name (IInputMapService.SetLayoutEnabled(mode.ToString())).
    /// "Default" is the layout every Rewired map has.
    /// </summary>
    public enum KeyboarMode
    {
        Default
    }
}
