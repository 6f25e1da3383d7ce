/// <summary>
/// Finds the parts of a vehicle by the interface they provide (the component-based vehicle's container,
/// the user vehicle behaviours and each part itself).
/// </summary>
public interface IContainer
{
    T GetVehicleComponent<T>() where T : class;

    T[] GetVehicleComponents<T>() where T : class;
}
