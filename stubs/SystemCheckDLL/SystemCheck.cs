// Stand-in for the SystemCheckDLL's SystemCheck (native installation/licence check): the check cannot be made
// here, so no installation is ever authorised.
namespace SystemCheckDLL
{
    public class SystemCheck
    {
        private const string NOT_AUTHORIZED = "SystemCheckDLL: the installation check is not available; installation not authorised";

        public authStruct Authorize(int model)
        {
            return new authStruct { result = (int)InitialCheckType.NOT_AUTHORIZED, message = NOT_AUTHORIZED + " (model " + model + ")" };
        }

        public authStruct Authorize(int model, int memorySize)
        {
            return new authStruct { result = (int)InitialCheckType.NOT_AUTHORIZED, message = NOT_AUTHORIZED + " (model " + model + ", memory " + memorySize + ")" };
        }
    }
}
