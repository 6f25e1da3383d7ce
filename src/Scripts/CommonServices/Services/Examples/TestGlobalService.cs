/*
 * A global service whose GlobalInitialization does nothing but report a fixed "test init error"
 * through the injected ErrorHandler; its own code never raises OnServiceReady.
 */
using TellaDor.Exceptions;

namespace TellaDor.Services
{
    public class TestGlobalService : AbstractService, IGlobalService
    {
        private ErrorHandler errorHandler;

        public TestGlobalService(ServiceHelper serviceHelper, ErrorHandler errorHandler) : base(serviceHelper)
        {
            this.errorHandler = errorHandler;
        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public void GlobalInitialization()
        {
            errorHandler.RaiseError(999999, 1, "test init error");
        }
    }
}
