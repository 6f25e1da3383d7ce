/// <summary>
/// Error groups the traffic vehicle factory service reports through OnServiceFailed.
/// </summary>
public enum ExceptionError
{
	/// <summary>A second instance of the service was initialized.</summary>
	SERVICE_NOT_UNIQUE = 1,

	/// <summary>The traffic vehicles database (piece collections) is missing or unusable.</summary>
	TRAFFICVEHICLES_DATABASE_ERROR = 2
}
