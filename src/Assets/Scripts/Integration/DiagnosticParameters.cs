/// <summary>
/// Stores one static internet-availability flag, which stays false until something sets it.
/// </summary>
public static class DiagnosticParameters
{
	private static bool isInternetOK = false;
	
	public static bool IsInternetOK()
	{
		return isInternetOK;
	}

	public static void SetIsInternetOK(bool isInternetOK)
	{
		DiagnosticParameters.isInternetOK = isInternetOK;
	}
}
