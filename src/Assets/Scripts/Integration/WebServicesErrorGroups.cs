/// <summary>
/// Error groups of the training-management web services a connection manager talks to.
/// </summary>
public enum WebServicesErrorGroups {
	PRO_SIMULADOR = 35
}
