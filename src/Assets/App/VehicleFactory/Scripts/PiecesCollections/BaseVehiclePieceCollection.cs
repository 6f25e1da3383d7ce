/*
 * Gives every vehicle piece collection a name and an id for lookup.
 */
namespace VehicleFactory
{
    public abstract class BaseVehiclePieceCollection : GlobalPieceCollection
    {
        public string name;
        public int id;
    }
}
