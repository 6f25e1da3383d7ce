namespace TellaDor.Services
{
    /// <summary>
    /// Raised by IGlobalSceneryService when a scenery (or one of its sub-scenes) has been loaded.
    /// </summary>
    public delegate void SceneryLoaded(string scenery);
}
