namespace TellaDor.Services
{
    /// <summary>
    /// Rewired action ids of the keys and mouse buttons as the Training Manager editor receives them from the input service.
    /// </summary>
    public enum KeyboardKeyEventTerminology
    {
        TellaDor_Pressed_LeftMouse = RewiredActions.TrainingManager_LeftClick,
        TellaDor_Pressed_RightMouse = RewiredActions.TrainingManager_RightClick
    }
}
