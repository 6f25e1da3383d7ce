using System.Collections.Generic;
using TellaDor.Services.Infraction;
using Zenject;

namespace TellaDor.Services
{
    public class DriverLicenseService : IDriverLicenseService
    {
        [Inject]
        IInfractionService infractionService;

        private Dictionary<InfractionId, int> infractionToPoints = new Dictionary<InfractionId, int>();
        private int licensePoints;

        public string ServiceName { get { return this.GetType().ToString(); } }
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (exerciseConfiguration.TrainingManagerExercise == null)
            {
                Initialized();
                return;
            }

            licensePoints = exerciseConfiguration.TrainingManagerExercise.TotalLicensePoints;

            LoadInfractions();

            infractionService.SubscribeAnyInfraction(OnInfraction);
            Initialized();
        }

        private void LoadInfractions()
        {
        }


        private void Initialized()
        {
            IsServiceReady = true;
            if (OnServiceReady != null) OnServiceReady(this);
        }


        private void OnInfraction(InfractionEventData infractionData)
        {
            if (infractionToPoints.ContainsKey(infractionData.Id))
            {
                licensePoints -= infractionToPoints[infractionData.Id];
            }
        }

        public void FinalizeInScene()
        {
            infractionToPoints.Clear();
            infractionToPoints = null;
        }

        public void OnExerciseEndInScene()
        {

        }
    }

}
