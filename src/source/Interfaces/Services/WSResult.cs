/// <summary>
/// The result of a web-service call (WS): the answer's return code and message and, when the code is an error
/// for the call, the error group, code, message and whether the simulator has to stop.
/// </summary>
public class WSResult
{
	private readonly int returnCode;
	private readonly WS ws;
	private string resultMessage = string.Empty;
	private string groupErrorCode = string.Empty;
	private string errorCode = string.Empty;
	private string errorMessage = string.Empty;
	private bool hasToInterrupt;

	public WSResult(int returnCode, WS ws)
	{
		this.returnCode = returnCode;
		this.ws = ws;
	}

	public int GetReturnCode()
	{
		return returnCode;
	}

	public bool IsError()
	{
		return ws != null ? ws.IsError(returnCode) : returnCode != 0;
	}

	public void SetResultMessage(string message)
	{
		resultMessage = message ?? string.Empty;
	}

	/// <summary>The answer's message; for an error without one, the error message.</summary>
	public string GetResultMessage()
	{
		return string.IsNullOrEmpty(resultMessage) ? errorMessage : resultMessage;
	}

	public void SetError(string groupErrorCode, string errorCode, string errorMessage, bool hasToInterrupt)
	{
		this.groupErrorCode = groupErrorCode ?? string.Empty;
		this.errorCode = errorCode ?? string.Empty;
		this.errorMessage = errorMessage ?? string.Empty;
		this.hasToInterrupt = hasToInterrupt;
	}

	public string GetGroupErrorCode()
	{
		return groupErrorCode;
	}

	public string GetErrorCode()
	{
		return errorCode;
	}

	public string GetErrorMessage()
	{
		return errorMessage;
	}

	public bool GetHasToInterrupt()
	{
		return hasToInterrupt;
	}
}
