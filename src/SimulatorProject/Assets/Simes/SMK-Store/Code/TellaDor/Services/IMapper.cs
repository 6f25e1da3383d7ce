namespace TellaDor.Services
{
    /// <summary>
    /// Maps another source of input onto the actions of the input service: the input service hands itself to each
    /// mapper once it is initialized and asks every mapper to check its mapping once a frame.
    /// </summary>
    public interface IMapper
    {
        void Initilize(IInputService inputService);

        void MapCheck();
    }
}
