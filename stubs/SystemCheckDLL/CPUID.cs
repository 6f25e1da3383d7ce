// Stand-in for the SystemCheckDLL's CPUID: the product ids SystemCheck.Authorize knows besides the simulator
// models (the launcher).
namespace SystemCheckDLL
{
    public enum CPUID
    {
        LAUNCHER = 0
    }
}
