// Stand-in for the Socrates COM DLL's VehicleType: the vehicle codes of a scheduled exercise as the Socrates
// training server sends them.
public enum VehicleType
{
    MERCEDES_ACTROS_TRAILER
}
