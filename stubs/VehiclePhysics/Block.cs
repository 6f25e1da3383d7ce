// Stand-in for Vehicle Physics Pro's Block: a part of the vehicle's internal model (engine, gearbox, retarder...),
// created by the vehicle controller and found with VehicleBase.GetInternalObject(type).
namespace VehiclePhysics
{
    public abstract class Block
    {
        /// <summary>Called by the vehicle each physics step, with its data bus.</summary>
        public virtual void Update(DataBus data, float deltaTime)
        {
        }
    }
}
