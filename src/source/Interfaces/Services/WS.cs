/// <summary>
/// A web-service call of the simulator (SimFleet, DynAdvert...) that a service can take over
/// (IInteropService.Register). The base of the web-service classes.
/// </summary>
public abstract class WS
{
}
