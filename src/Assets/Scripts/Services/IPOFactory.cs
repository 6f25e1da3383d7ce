namespace TellaDor.Factories
{
    /// <summary>
    /// Makes the plain objects whose implementation the configuration names (e.g. "ProxyAtlasFromResources").
    /// </summary>
    public interface IPOFactory
    {
        T Instantiate<T>(string implementationName);
    }
}
