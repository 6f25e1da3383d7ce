// Stand-in for the SystemCheckDLL's InitialCheckType: the result codes of SystemCheck.Authorize
// (0 authorised, 1 authorised with a warning, above 1 not authorised).
namespace SystemCheckDLL
{
    public enum InitialCheckType
    {
        OK = 0,
        WARNING = 1,
        NOT_AUTHORIZED = 2,
        INITIAL_CHECK_ERROR = 3
    }
}
