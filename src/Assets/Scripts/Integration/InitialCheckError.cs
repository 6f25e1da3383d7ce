/// <summary>
/// Error codes of the installation check (error group INITIAL_CHECK).
/// </summary>
public enum InitialCheckError {
	CREATION_FAILED = 1,
	CHECK_INSTALLATION_FAILED = 2
}
