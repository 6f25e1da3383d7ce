// The namespace that GearInput imports (as "Constants" from VehicleDynamics.Input). The values it uses (action ids,
// breakdown ids) come from RewiredActions and VehicleDynamics.Breakdown, so this namespace holds no type of its own.
namespace VehicleDynamics.Constants
{
}
