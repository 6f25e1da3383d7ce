/// <summary>
/// Severity of the errors the traffic vehicle factory service reports through OnServiceFailed.
/// </summary>
public enum SeverityError
{
	WARNING,
	ERROR,
	FATAL
}
