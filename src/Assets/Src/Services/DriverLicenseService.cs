/*
 * Tracks a licence point balance for an exercise. InitializeInScene seeds the balance from the
 * training-manager exercise, loads the infraction IDs listed in the results parameters database,
 * and subscribes to every infraction so that each listed one costs a point. The service reports
 * ready on both paths, including when there is no training-manager exercise, in which case nothing
 * is loaded or subscribed. FinalizeInScene drops the infraction table.
 */
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services.Infraction;
using Zenject;

namespace TellaDor.Services
{
    public class DriverLicenseService : IDriverLicenseService
    {
        [Inject]
        IInfractionService infractionService;
        [Inject]
        IConfiguration configuration;

        /// <summary>
        /// Maps the infraction IDs that cost points to their cost; LoadInfractions sets every cost
        /// to 1.
        /// </summary>
        private Dictionary<InfractionId, int> infractionToPoints = new Dictionary<InfractionId, int>();
        private int licensePoints;

        public int LicensePoints { get { return licensePoints; } }

        public string ServiceName { get { return this.GetType().ToString(); } }
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (exerciseConfiguration.TrainingManagerExercise == null)
            {
                // With no training-manager exercise, the balance is not seeded and no subscription
                // is made, so it keeps its current value (0 on a new instance).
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
            ResultsParam infractions = configuration.ResultsParametersDB.GetParamByID(ResultsParam.ResultParamKeys.RESULTS_INFRACTIONS.ToString());
            // Recreates the table after FinalizeInScene has set it to null, so a later
            // InitializeInScene works again.
            if (infractionToPoints == null) infractionToPoints = new Dictionary<InfractionId, int>();
            // Each ID string is parsed as an integer and cast to InfractionId. A non-numeric ID
            // makes int.Parse throw, and a repeated ID just overwrites the same entry.
            foreach (ResultsParamValue infraction in infractions.Values)
                infractionToPoints[(InfractionId)int.Parse(infraction.ID)] = 1;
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
                // No floor is applied, so the balance can go negative: 2 points followed by three
                // listed infractions leaves -1.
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
