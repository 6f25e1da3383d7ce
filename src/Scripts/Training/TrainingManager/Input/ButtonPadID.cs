namespace TellaDor.Services
{
    /// <summary>
    /// Rewired action ids of the pad and mouse buttons read through IInputService.
    /// </summary>
    public enum ButtonPadID
    {
        LeftMouseButton = RewiredActions.TrainingManager_LeftClick,
        RightMouseButton = RewiredActions.TrainingManager_RightClick
    }
}
