// Stand-in for the Socrates COM DLL's PayloadDistributionType: where the load sits, as the Socrates training
// server codes it.
public enum PayloadDistributionType
{
    MIDDLE,
    FRONT,
    BACK
}
