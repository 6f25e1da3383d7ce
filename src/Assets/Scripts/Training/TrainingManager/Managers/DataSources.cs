/*
 * Holds the observable lists that editor widgets bind to: infractions built from two result
 * parameters of a ResultDB, plus the goal and selected-goal lists. Initialize waits for the
 * localization service when needed, so the lists stay null until it is ready. Infractions are
 * localized and sorted by numeric ID. The class also lists an exercise's .ogv videos or .png
 * images found under the streaming assets folder.
 */
using System;
using System.IO;
using TellaDor.Configuration;
using TellaDor.Services;
using UIWidgets;

namespace TrainingManager
{
    public class DataSources
    {
        public ObservableList<ResultsParamValue> Infractions;
        public ObservableList<TMGoal> Goals;
        public ObservableList<TMGoal> SelectedGoals;

        /// <summary>
        /// Reads ResultsParameters.xml straight from the project's data folder and fills
        /// Infractions with the raw, unlocalized values of both parameters; the goal lists are not
        /// created here.
        /// </summary>
        public void InitializeDebug()
        {
            ResultDB db = ResultDB.LoadConfigFile(UnityEngine.Application.dataPath + "/configuration/data/ResultsParameters.xml");
            var exerciseResults = db.GetParamByID("RESULTS_INFRACTIONS");
            var praxisErrorResults = db.GetParamByID("RESULTS_PRAXIS_ERROR");

            // relleno la fuente de datos de las infracciones
            Infractions = new ObservableList<ResultsParamValue>(true);
            Infractions.AddRange(exerciseResults.Values);
            Infractions.AddRange(praxisErrorResults.Values);
            Infractions.Sort(_funcResultParamValueComparer);
        }

        /// <summary>
        /// Comparers are kept as fields so that Sort reuses one delegate instance.
        /// </summary>
        private readonly Comparison<ResultsParamValue> _funcResultParamValueComparer = ResultParamValueFuncComparer;
        private readonly Comparison<TMGoal> _funcGoalComparer = GoalFuncComparer;
        
        public void Initialize(IConfiguration configuration, ILocalizationService localization)
        {
            // When localization is not ready, the same two steps run later from OnServiceReady;
            // until then Infractions, Goals and SelectedGoals are null.
            if (localization.IsServiceReady)
            {
                InitInfractions(configuration, localization);
                InitGoals(localization);
            }
            else
            {
                localization.OnServiceReady += service =>
                {
                    InitInfractions(configuration, localization);
                    InitGoals(localization);
                };
            }
        }

        private void InitInfractions(IConfiguration configuration, ILocalizationService localization)
        {
            ResultDB db = configuration.ResultsParametersDB;
            var exerciseResults = db.GetParamByID("RESULTS_INFRACTIONS");
            var praxisErrorResults = db.GetParamByID("RESULTS_PRAXIS_ERROR");

            // relleno la fuente de datos de las infracciones
            Infractions = new ObservableList<ResultsParamValue>(true);
            // Each value passes through CloneLocalized before being added. Exercise infractions go
            // in first, then praxis errors, and the sort afterwards interleaves them by ID.
            Infractions.AddRange(LocalizeValues(Infractions, exerciseResults, localization));
            Infractions.AddRange(LocalizeValues(Infractions, praxisErrorResults, localization));
            Infractions.Sort(_funcResultParamValueComparer);
        }

        /// <summary>
        /// Both goal lists start empty; the goals controller later replaces SelectedGoals with the
        /// exercise's goals.
        /// </summary>
        private void InitGoals(ILocalizationService localization)
        {
            // relleno la fuente de datos de los objetivos
            Goals = new ObservableList<TMGoal>(false);
            SelectedGoals = new ObservableList<TMGoal>(true);
        }
        
        public ObservableList<string> GetVideosForExercise(string exerciseId)
        {
            return GetListFromPath(exerciseId, "videos", "*.ogv");
        }

        public ObservableList<string> GetImagesForExercise(string exerciseId)
        {
            return GetListFromPath(exerciseId, "images", "*.png");
        }
        
        /// <summary>
        /// Builds &lt;streamingAssetsPath&gt;/TrainingManager/&lt;exerciseId&gt;/&lt;folder&gt; and
        /// returns the full paths matching fileMask, without searching subfolders. A missing folder
        /// gives an empty list rather than an exception.
        /// </summary>
        private static ObservableList<string> GetListFromPath(string exerciseId, string searchInExerciseLocalFolder, string fileMask)
        {
            ObservableList<string> files;
            string path = $"{UnityEngine.Application.streamingAssetsPath}/{"TrainingManager"}/{exerciseId}/{searchInExerciseLocalFolder}";

            if (System.IO.Directory.Exists(path))
            {
                files = new ObservableList<string>(Directory.GetFiles(path, fileMask), true);
            }
            else
            {
                files = new ObservableList<string>();
            }

            return files;
        }
        
        private static ResultsParamValue[] LocalizeValues(ObservableList<ResultsParamValue> l, ResultsParam rp, ILocalizationService localization)
        {
            var rpvs = new ResultsParamValue[rp.Values.Length];
            for (int i = 0; i < rp.Values.Length; i++)
            {
                ResultsParamValue rpv = rp.Values[i];
                rpvs[i] = rpv.CloneLocalized(localization);
            }

            return rpvs;
        }
        
        /// <summary>
        /// Orders by the integer value of ID, so "9" sorts before "10", whereas a string compare
        /// would put "10" first. An ID that is not an integer makes int.Parse throw
        /// FormatException.
        /// </summary>
        private static int ResultParamValueFuncComparer(ResultsParamValue x, ResultsParamValue y)
        {
            // condición de ordenación:
            // hay que ordenar las infracciones en base al ID (aunque no esté expuesto visualmente)

            int v1 = int.Parse(x.ID);
            int v2 = int.Parse(y.ID);

            int res;
            if (v1 > v2)
            {
                res = 1;
            }
            else if (v1 < v2)
            {
                res = -1;
            }
            else
            {
                res = 0;
            }

            return res;
        }

        /// <summary>
        /// Uses case-insensitive ordinal order on Alias, so "brake" and "Brake" compare equal.
        /// </summary>
        private static int GoalFuncComparer(TMGoal x, TMGoal y)
        {
            // condición de ordenación:
            // si el sistema visualiza el texto de la infracción, lo lógico sería ordenar en ese sentido.
            return string.Compare(x.Alias, y.Alias, StringComparison.OrdinalIgnoreCase);
        }
        
        
    }
}
