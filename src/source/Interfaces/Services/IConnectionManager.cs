/// <summary>
/// A connection to a training-management web service: sends a request message and returns the answer;
/// its errors are reported under the service's error group.
/// </summary>
public interface IConnectionManager
{
    string Call(string request);

    string GetGroupErrorCode();
}
