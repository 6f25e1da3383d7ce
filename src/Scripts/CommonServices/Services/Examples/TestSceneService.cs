/*
 * A scene service whose InitializeInScene ignores the configuration and only reports a fixed "test
 * init error" through the injected ErrorHandler. Its exercise-end and finalize hooks are empty,
 * and its own code never raises OnServiceReady.
 */
using UnityEngine;
using TellaDor.Exceptions;

namespace TellaDor.Services
{
    public class TestSceneService : AbstractService, ISceneService
    {
        private ErrorHandler errorHandler;

        public TestSceneService(ServiceHelper serviceHelper, ErrorHandler errorHandler) : base(serviceHelper)
        {
            this.errorHandler = errorHandler;
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            errorHandler.RaiseError(999999, 1, "test init error");
        }

        public void OnExerciseEndInScene()
        {
        }

        public void FinalizeInScene()
        {
        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
    }
}
