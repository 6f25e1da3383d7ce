// Stand-in for Vehicle Physics Pro's VPStandardInput: the stock keyboard input of a vehicle. The project turns it off
// and feeds the data bus itself, so this stand-in does nothing.
namespace VehiclePhysics
{
    public class VPStandardInput : VehicleBehaviour
    {
    }
}
