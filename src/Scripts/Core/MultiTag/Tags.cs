/// <summary>
/// The tags that a MultiTag component can give to a GameObject (it can have several).
/// </summary>
public enum Tags
{
    Ground,
    Cone,
    EscapeLane,
    BusStop,
    Emergency,
    TrafficVehicle,
    MineOperator,
    DynamicSceneElement,
    SceneInjectable,
    Wood_Collider,
    Metal_Collider,
    Concrete_Collider,
    Meat_Collider,
    Plastic_Collider,
}
