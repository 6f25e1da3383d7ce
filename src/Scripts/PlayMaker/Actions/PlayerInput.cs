namespace TellaDor.Services
{
    /// <summary>
    /// The Rewired players of the simulator, by name: each one holds the maps and layouts of a kind of exercise
    /// (IInputMapService.IsPlayerEnabled(player.ToString())).
    /// </summary>
    public enum PlayerInput
    {
        Automotive
    }
}
