namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// A scenery preset asset (EnvironmentSetting, TrafficSetting...).
    /// </summary>
    public interface IScenerySetting
    {
    }
}
