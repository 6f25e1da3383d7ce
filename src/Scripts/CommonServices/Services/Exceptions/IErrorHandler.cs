namespace TellaDor.Exceptions
{
    public interface IErrorHandler
    {
        void RaiseError(int errorGroup, int errorCode, string reason);
    }
}
