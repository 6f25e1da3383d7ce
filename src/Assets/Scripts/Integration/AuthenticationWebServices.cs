/// <summary>
/// Keeps one static return message that any caller can read or replace, plus the error code that
/// callers start from.
/// </summary>
public class AuthenticationWebServices
{
	private static string returnMessage = "";
	
	public const int internalErrorCode = -777;

	public static void SetReturnMessage(string message) {
		returnMessage = message;
	}
	
	public static string GetReturnMessage() {
		return returnMessage;
	}
	
}
