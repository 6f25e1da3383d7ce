// The namespace that the vehicle-logic input modules (AidsInput, BrakesComponentInput, ClutchComponentInput,
// DumperInput...) import. The vehicle parts they drive (IAids, IExtendedBrakes, IClutch, IDumper...) are declared in
// VehicleDynamics, which those modules see from VehicleDynamics.Input, so this namespace holds no type of its own.
namespace VehicleDynamics.Logic
{
}
