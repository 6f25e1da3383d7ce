namespace TellaDor.HUD
{
    /// <summary>
    /// Ids of the HUD widgets (HWidget prefabs) as named in the GUI service's definition map file.
    /// </summary>
    public enum HWID
    {
        HWID_ResultsParameterHSelectionButton
    }
}
