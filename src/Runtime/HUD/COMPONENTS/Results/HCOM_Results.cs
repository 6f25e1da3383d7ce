/*
 * Shows exercise outcomes as two levels of selectable buttons. InitializeComponent reads the
 * exercise result and grade from the context service, loads two sprite atlases, subscribes to
 * event-hub messages and starts a countdown bar. ShowComponent merges screen statistics, tallies
 * infractions and praxis errors by id and builds goal rows; ShowMainResults then fills the first
 * grid with one button per configured results parameter. A ResultsParam message records the chosen
 * parameter, and a ResultsParamValue[] message switches to the second grid listing its values,
 * while the back button returns to the first. Keyboard and gamepad navigation is wired explicitly
 * as a vertical chain that wraps through the buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using TellaDor.Configuration;
using TellaDor.QUAVIVEL;
using Zenject;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HCOM_Results : AbstractHComponent
    {
        /// <summary>
        /// Set by the cast in InitializeComponent; it holds the grids, buttons, subtitle and timer
        /// images that every other method uses.
        /// </summary>
        protected HDES_Results resultsDescriptor;
        [Inject]
        private IContextService _context;
        [Inject]
        private IStatisticService _statisticService;
        [Inject]
        private IConfiguration _configuration;
        [Inject]
        private IEventHUB _eventHub;

        private ExerciseResult exerciseResult;
        /// <summary>
        /// Grade text from the context. Null, empty or "-1" hides the subtitle; otherwise the sign
        /// of its integer value picks one of two localized labels.
        /// </summary>
        private string exerciseCalification;


        /// <summary>
        /// Keyed by infraction id; rebuilt on each ShowComponent and published as the praxis-errors
        /// parameter's values.
        /// </summary>
        private Dictionary<string, ResultsParamValue> errors;
        /// <summary>
        /// Keyed by infraction id; published as the infractions parameter's values.
        /// </summary>
        private Dictionary<string, ResultsParamValue> infractions;
        /// <summary>
        /// Keyed by goal name, so two goals with the same name make Add throw.
        /// </summary>
        private Dictionary<string, ResultsParamValue> goals;

        /// <summary>
        /// Last parameter announced on the event hub. ShowMenuLevel2 reads its title and colour, so
        /// that message has to arrive before the values list.
        /// </summary>
        private ResultsParam _currentParam;
        /// <summary>
        /// Countdown length in seconds, taken from the product configuration.
        /// </summary>
        private float _responseTime;
        /// <summary>
        /// Seconds remaining, recomputed on each tick.
        /// </summary>
        private float _currentShowTime;
        /// <summary>
        /// Time.time when the countdown started.
        /// </summary>
        private float _initialTime;
        private Atlas atlas;
        private Atlas inGameAtlas;
        /// <summary>
        /// Kept so OnDisable can unsubscribe both handlers.
        /// </summary>
        private Subscription<ResultsParamValue[]> paramValueSubscription;
        private Subscription<ResultsParam> paramSubscription;
        /// <summary>
        /// Must run before ShowComponent, since it creates the dictionaries and loads the atlases.
        /// The grid layouts are forced once before any buttons exist. The back button is wired to
        /// ShowMenuLevel1. The countdown starts here through InvokeRepeating, with the first tick
        /// at 0 s and then one every second; it stops in HideComponent or when the time runs out.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            resultsDescriptor = (HDES_Results)descriptor;
            exerciseResult = _context.GetVariableValue<ExerciseResult>("ExerciseResults");
            exerciseCalification = _context.GetVariableValue<string>("ExerciseCalification");
            atlas = _guiService.GetAtlas("HUD_ComponentsAtlas.asset", null);
            inGameAtlas = _guiService.GetAtlas("HUD_InGameAtlas.asset", null);
            errors = new Dictionary<string, ResultsParamValue>();
            infractions = new Dictionary<string, ResultsParamValue>();
            goals = new Dictionary<string, ResultsParamValue>();

            resultsDescriptor.GridLevel1.SetLayoutHorizontal();
            resultsDescriptor.GridLevel1.SetLayoutVertical();
            resultsDescriptor.GridLevel2.SetLayoutHorizontal();
            resultsDescriptor.GridLevel2.SetLayoutVertical();

            paramValueSubscription = _eventHub.Subscribe<ResultsParamValue[]>(ShowMenuLevel2);
            paramSubscription = _eventHub.Subscribe<ResultsParam>(OnCurrentResultsParam);
            (resultsDescriptor.BackButton as Button).onClick.AddListener(() => ShowMenuLevel1());

            _responseTime = _configuration.ProductModel.ProductResultsTime;

            if (ObjectUtil.IsNotNull(_responseTime))
            {
                _initialTime = Time.time;
                InvokeRepeating(nameof(UpdateShowTime), 0f, 1f);
            }
        }

        /// <summary>
        /// Statistics are merged before the null checks, so they update even when there is no
        /// exercise result to show. The two totals restart at "0" and rise by one per log entry,
        /// while each id's row keeps the largest counter seen. For example, two entries for one id
        /// with counters 2 and then 5 give a total of 2 and a row value of 5.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
            HUDInfoScreenData infoData = screenData as HUDInfoScreenData;

            //Add information of stats of the Screen
            AddStatisticsInformation(infoData.statsScreenData.Stats);


            if (ObjectUtil.IsNull(_configuration) ||
                ObjectUtil.IsNull(_configuration.ResultsParametersDB) ||
                ObjectUtil.IsNull(exerciseResult)
                )
            {
                return;
            }

            infractions.Clear();
            errors.Clear();
            goals.Clear();

            // These parameters are objects from the shared configuration list and are changed in
            // place. ShowMainResults later renders them from that same list.
            ResultsParam infractionsParam = _configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals(ResultsParam.ResultParamKeys.RESULTS_INFRACTIONS.ToString()));
            infractionsParam.value = "0";

            ResultsParam praxisErrorsParam = _configuration.ResultsParametersDB.Parameters.Find(x => x.key.Equals(ResultsParam.ResultParamKeys.RESULTS_PRAXIS_ERROR.ToString()));
            praxisErrorsParam.value = "0";

            foreach (HistoryLog infraction in this.exerciseResult.Infractions)
            {
                //Infractions
                if (infraction.InfractionErrorCategory == TellaDor.Services.Infraction.Category.Infraction.ToString())
                {
                    int totalInfractions = int.Parse(infractionsParam.value);
                    totalInfractions++;
                    infractionsParam.value = totalInfractions.ToString();

                    // A repeated id only raises the stored value, which is compared as an integer.
                    if (infractions.ContainsKey(infraction.InfractionErrorId))
                    {
                        ResultsParamValue paramValue = infractions[infraction.InfractionErrorId];
                        paramValue.Value = infraction.InfractionErrorCounter > int.Parse(paramValue.Value) ? infraction.InfractionErrorCounter.ToString() : paramValue.Value;
                    }
                    else
                    {
                        // The first entry for an id takes its row from the parameter's GetValue
                        // and overwrites that row's Value with this entry's counter.
                        ResultsParamValue resultsParam = infractionsParam.GetValue(infraction.InfractionErrorId);
                        resultsParam.Value = infraction.InfractionErrorCounter.ToString();
                        infractions.Add(infraction.InfractionErrorId, resultsParam);
                    }
                }
                //Praxis
                else if (infraction.InfractionErrorCategory == TellaDor.Services.Infraction.Category.Praxis.ToString())
                {
                    int totalErrors = int.Parse(praxisErrorsParam.value);
                    totalErrors++;
                    praxisErrorsParam.value = totalErrors.ToString();

                    if (errors.ContainsKey(infraction.InfractionErrorId))
                    {
                        ResultsParamValue paramValue = errors[infraction.InfractionErrorId];
                        paramValue.Value = infraction.InfractionErrorCounter > int.Parse(paramValue.Value) ? infraction.InfractionErrorCounter.ToString() : paramValue.Value;
                    }
                    else
                    {
                        // Same first-entry rule as for infractions, applied to the praxis-errors
                        // parameter.
                        ResultsParamValue resultsParam = praxisErrorsParam.GetValue(infraction.InfractionErrorId);
                        resultsParam.Value = infraction.InfractionErrorCounter.ToString();
                        errors.Add(infraction.InfractionErrorId, resultsParam);
                    }
                }
            }
            // Replaces each parameter's values with only the ids seen in this result, in
            // dictionary enumeration order.
            infractionsParam.Values = infractions.Values.ToArray<ResultsParamValue>();
            praxisErrorsParam.Values = errors.Values.ToArray<ResultsParamValue>();

            if (ObjectUtil.IsNotNull(exerciseResult.Goals))
            {

                foreach (Goal goal in this.exerciseResult.Goals)
                {
                    // Each goal becomes a row showing repetitions over required, e.g. 3/5, tagged
                    // with the objectives category so it can be told apart.
                    ResultsParamValue paramValue = new ResultsParamValue();
                    paramValue.Title = goal.Name;
                    paramValue.Value = goal.Repetitions + "/" + goal.Required;
                    paramValue.Category = ResultsParam.ResultParamKeys.OBJECTIVES.ToString();
                    goals.Add(paramValue.Title, paramValue);
                }
                
            }
            ShowMainResults();
        }

        /// <summary>
        /// Also cancels the countdown, since InvokeRepeating would otherwise keep calling
        /// UpdateShowTime while the component is hidden.
        /// </summary>
        public override void HideComponent()
        {
            base.HideComponent();
            CancelInvoke();
        }

        /// <summary>
        /// Remaining time is the configured length minus the time elapsed; e.g. a 30 s length with
        /// 12 s elapsed gives 18. Once the result drops below zero the repeat is cancelled and the
        /// display keeps its last value.
        /// </summary>
        void UpdateShowTime()
        {
            _currentShowTime = _responseTime - (Time.time - _initialTime);
            if (_currentShowTime < 0)
            {
                this.CancelInvoke();
            }
            else
            {
                SetShowTime(_currentShowTime);
            }
        }

        /// <summary>
        /// The bar fill is the remaining fraction, e.g. 18 of 30 gives 0.6. TimeUtils returns one
        /// sprite name per digit image, using the "IG_" prefix; sprites are assigned only when the
        /// in-game atlas was found.
        /// </summary>
        public void SetShowTime(float showTime)
        {
            resultsDescriptor.TimeBar.fillAmount = showTime / _responseTime;

            string timeTenInString, timeUnitInString, timeTenSecondInString, timeUnitSecondInString = string.Empty;

            TimeUtils.GetSpritesNameForTime(showTime, out timeTenInString, out timeUnitInString, out timeTenSecondInString, out timeUnitSecondInString, "IG_");
            if (inGameAtlas != null)
            {
                inGameAtlas.AssignSprite(resultsDescriptor.TenMinute, timeTenInString);
                inGameAtlas.AssignSprite(resultsDescriptor.UnitMinute, timeUnitInString);
                inGameAtlas.AssignSprite(resultsDescriptor.TenSecond, timeTenSecondInString);
                inGameAtlas.AssignSprite(resultsDescriptor.UnitSecond, timeUnitSecondInString);
            }
        }

        /// <summary>
        /// Event-hub handler; only stores the parameter for ShowMenuLevel2.
        /// </summary>
        private void OnCurrentResultsParam(ResultsParam result)
        {
            _currentParam = result;
        }
        /// <summary>
        /// Merge all Stats with Statistics parameters,
        /// </summary>
        /// <param name="stats"></param>
        private void AddStatisticsInformation(Dictionary<string, string> stats)
        {
            // A statistic whose ID appears in stats gets that value reformatted to two decimals,
            // e.g. "3.14159" becomes "3.14". An ID missing from stats keeps its previous value.
            ResultsParam statisticResultsParams = _statisticService.GetResultsOfStatistics();
            if (ObjectUtil.IsNull(statisticResultsParams))
            {
                return;
            }
            foreach (ResultsParamValue resultParamValue in statisticResultsParams.Values)
            {
                string value = null;
                stats.TryGetValue(resultParamValue.ID, out value);
                if (ObjectUtil.IsNotNull(value))
                {
                    resultParamValue.Value = float.Parse(value).ToString("0.00");
                }
            }
        }

        /// <summary>
        /// Back-button handler. It destroys the level-two buttons so the next list starts from an
        /// empty grid, and switches visibility back to level one. It then restores the grade
        /// subtitle by the same rule as ShowMainResults and focuses Accept.
        /// </summary>
        private void ShowMenuLevel1()
        {
            foreach (Transform child in resultsDescriptor.GridLevel2.transform)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
            resultsDescriptor.GridLevel2.gameObject.SetActive(false);
            resultsDescriptor.BackButton.gameObject.SetActive(false);
            resultsDescriptor.GridLevel1.gameObject.SetActive(true);
            resultsDescriptor.AcceptButton.gameObject.SetActive(true);
            if (ObjectUtil.IsNull(exerciseCalification) || exerciseCalification.Equals(string.Empty) || exerciseCalification.Equals("-1"))
            {
                resultsDescriptor.SubtittleText.gameObject.SetActive(false);
            }
            else
            {
                // A grade above zero picks the first label; zero or below picks the second.
                resultsDescriptor.SubtittleText.text = int.Parse(exerciseCalification) > 0 ? Localization.Get("Locution_1433").ToUpper() : Localization.Get("Locution_1434").ToUpper();
                resultsDescriptor.SubtittleText.gameObject.SetActive(true);
                resultsDescriptor.SubtittleText.color = Color.white;
            }
            EventSystem.current.SetSelectedGameObject(resultsDescriptor.AcceptButton.gameObject);
        }

        /// <summary>
        /// Creates one button per configured results parameter in list order. The objectives entry
        /// is skipped when there are no goals.
        /// </summary>
        public void ShowMainResults()
        {
            resultsDescriptor.SubtittleText.color = Color.white;
            if (ObjectUtil.IsNull(exerciseCalification) || exerciseCalification.Equals(string.Empty) || exerciseCalification.Equals("-1"))
            {
                resultsDescriptor.SubtittleText.gameObject.SetActive(false);
            }
            else
            {
                resultsDescriptor.SubtittleText.text = int.Parse(exerciseCalification) > 0 ? Localization.Get("Locution_1433").ToUpper() : Localization.Get("Locution_1434").ToUpper();
                resultsDescriptor.SubtittleText.gameObject.SetActive(true);
                resultsDescriptor.SubtittleText.color = Color.white;
            }
            resultsDescriptor.GridLevel1.gameObject.SetActive(true);
            resultsDescriptor.GridLevel2.gameObject.SetActive(false);
            resultsDescriptor.AcceptButton.gameObject.SetActive(true);
            resultsDescriptor.BackButton.gameObject.SetActive(false);


            HWidget lastHWidget = null;
            HWidget firstHWidget = null;
            Button firstHWidgetButton = null;
            Button lastHWidgetButton = null;

            // Each pass creates a button, links it into the navigation chain, sets the parameter's
            // summary value and applies the data.
            foreach (ResultsParam concurrentParam in _configuration.ResultsParametersDB.Parameters)
            {
                if (concurrentParam.key.Equals(ResultsParam.ResultParamKeys.OBJECTIVES.ToString()))
                {
                    if (!goals.Values.Any())
                    {
                        continue;
                    }
                }

                HWidget hwidget = _guiService.CreateHUDElement(HWID.HWID_ResultsParameterHSelectionButton.ToString(), resultsDescriptor.GridLevel1.gameObject);
                hwidget.ParentComponent = this;

                // Navigation is a struct, so each assignment stores a copy and the same local can
                // be reused. It is first given to Accept with down pointing at this button, then
                // changed to point up to Accept and given to the button itself.
                if (firstHWidget == null)
                {
                    firstHWidget = hwidget;
                    firstHWidgetButton = hwidget.GetComponent<Button>();
                    Navigation firstHWidgetButtonNavigation = new Navigation();
                    firstHWidgetButtonNavigation.mode = Navigation.Mode.Explicit;
                    firstHWidgetButtonNavigation.selectOnDown = hwidget.GetComponent<Button>();
                    firstHWidgetButtonNavigation.selectOnUp = null;
                    resultsDescriptor.AcceptButton.navigation = firstHWidgetButtonNavigation;
                    firstHWidgetButtonNavigation.selectOnDown = null;
                    firstHWidgetButtonNavigation.selectOnUp = resultsDescriptor.AcceptButton;
                    hwidget.GetComponent<Button>().navigation = firstHWidgetButtonNavigation;
                    hwidget.KeyNavegation = firstHWidgetButtonNavigation;
                }
                else
                {
                    // Links the previous button down to this one while keeping its earlier up
                    // target, then points this one up to the previous button. Down from the newest
                    // button stays null until the closing step below.
                    Navigation newHWidgetButtonNavigation = new Navigation();
                    newHWidgetButtonNavigation.mode = Navigation.Mode.Explicit;
                    newHWidgetButtonNavigation.selectOnDown = hwidget.GetComponent<Button>();
                    newHWidgetButtonNavigation.selectOnUp = lastHWidget.GetComponent<Button>().navigation.selectOnUp;
                    lastHWidget.GetComponent<Button>().navigation = newHWidgetButtonNavigation;
                    lastHWidget.KeyNavegation = newHWidgetButtonNavigation;
                    newHWidgetButtonNavigation.selectOnDown = null;
                    newHWidgetButtonNavigation.selectOnUp = lastHWidget.GetComponent<Button>();
                    hwidget.GetComponent<Button>().navigation = newHWidgetButtonNavigation;
                    hwidget.KeyNavegation = newHWidgetButtonNavigation;
                }

                // Statistics show no summary value. Objectives show total repetitions over
                // required goals and carry the goal rows as their values.
                if (concurrentParam.key.Equals(ResultsParam.ResultParamKeys.RESULTS_STATISTICS.ToString()))
                {
                    concurrentParam.value = "";
                }
                else if (concurrentParam.key.Equals(ResultsParam.ResultParamKeys.OBJECTIVES.ToString()))
                {
                    concurrentParam.value = exerciseResult.RepetitionsOfGoals + "/" + exerciseResult.RequiredGoals;
                    concurrentParam.Values = goals.Values.ToArray();
                }

                hwidget.ApplyData(concurrentParam);

                lastHWidget = hwidget;
                lastHWidgetButton = hwidget.GetComponent<Button>();
            }

            // Closes the loop: the last button goes down to Accept, and Accept goes up to the last
            // button while keeping its down link to the first one, so navigation wraps around.
            if (lastHWidget != null)
            {
                Navigation afterComponentButtonNavigation = new Navigation();
                afterComponentButtonNavigation.mode = Navigation.Mode.Explicit;
                afterComponentButtonNavigation.selectOnDown = resultsDescriptor.AcceptButton;
                afterComponentButtonNavigation.selectOnUp = lastHWidget.GetComponent<Button>().navigation.selectOnUp;
                lastHWidget.GetComponent<Button>().navigation = afterComponentButtonNavigation;
                afterComponentButtonNavigation.selectOnDown = resultsDescriptor.AcceptButton.navigation.selectOnDown;
                afterComponentButtonNavigation.selectOnUp = lastHWidget.GetComponent<Button>();
                resultsDescriptor.AcceptButton.navigation = afterComponentButtonNavigation;
            }

            // The first button gets FIRST when the configuration lists more than one parameter,
            // otherwise ALONE. The last button gets LAST unless it is also the first.
            if (firstHWidgetButton != null && atlas != null)
            {
                Button currentButton = firstHWidgetButton.GetComponent<Button>();
                if (_configuration.ResultsParametersDB.Parameters.Count > 1)
                {
                    HSelectionButton.ChangeSprite(currentButton, BUTTON_POSITION_SPRITE.FIRST, atlas);
                }
                else
                {
                    HSelectionButton.ChangeSprite(currentButton, BUTTON_POSITION_SPRITE.ALONE, atlas);
                }

            }
            if (lastHWidgetButton != null && atlas != null)
            {
                Button currentButton = lastHWidgetButton.GetComponent<Button>();
                if (lastHWidgetButton != firstHWidgetButton)
                {
                    HSelectionButton.ChangeSprite(currentButton, BUTTON_POSITION_SPRITE.LAST, atlas);
                }
            }
            // Layout is recalculated after the buttons are added, then focus goes to Accept.
            resultsDescriptor.GridLevel1.SetLayoutHorizontal();
            resultsDescriptor.GridLevel1.SetLayoutVertical();
            EventSystem.current.SetSelectedGameObject(resultsDescriptor.AcceptButton.gameObject);
        }

        /// <summary>
        /// Event-hub handler for a list of values. It takes the subtitle text from _currentParam's
        /// title, looked up as a localization key, and its colour from the parameter's HTML colour
        /// string. It builds the same wrapping navigation chain as ShowMainResults, anchored on the
        /// Back button instead of Accept. Sprite choice here depends on the array length.
        /// </summary>
        public void ShowMenuLevel2(ResultsParamValue[] resultsParam)
        {
            resultsDescriptor.SubtittleText.text = Localization.Get(this._currentParam.Title);
            Color color;
            ColorUtility.TryParseHtmlString(this._currentParam.Color, out color);
            resultsDescriptor.SubtittleText.color = color;
            resultsDescriptor.SubtittleText.gameObject.SetActive(true);
            resultsDescriptor.GridLevel1.gameObject.SetActive(false);
            resultsDescriptor.GridLevel2.gameObject.SetActive(true);
            resultsDescriptor.AcceptButton.gameObject.SetActive(false);
            resultsDescriptor.BackButton.gameObject.SetActive(true);

            HWidget lastHWidget = null;
            HWidget firstHWidget = null;
            Button firstHWidgetButton = null;
            Button lastHWidgetButton = null;

            // An empty array adds no buttons, so the Back button keeps whatever navigation it
            // already had.
            foreach (ResultsParamValue res in resultsParam)
            {
                HWidget hwidget = _guiService.CreateHUDElement(HWID.HWID_ResultsParameterHSelectionButton.ToString(), resultsDescriptor.GridLevel2.gameObject);

                hwidget.ParentComponent = this;

                if (firstHWidget == null)
                {
                    firstHWidget = hwidget;
                    firstHWidgetButton = hwidget.GetComponent<Button>();
                    Navigation firstHWidgetButtonNavigation = new Navigation();
                    firstHWidgetButtonNavigation.mode = Navigation.Mode.Explicit;
                    firstHWidgetButtonNavigation.selectOnDown = hwidget.GetComponent<Button>();
                    firstHWidgetButtonNavigation.selectOnUp = null;
                    resultsDescriptor.BackButton.navigation = firstHWidgetButtonNavigation;
                    firstHWidgetButtonNavigation.selectOnDown = null;
                    firstHWidgetButtonNavigation.selectOnUp = resultsDescriptor.BackButton;
                    hwidget.GetComponent<Button>().navigation = firstHWidgetButtonNavigation;
                    hwidget.KeyNavegation = firstHWidgetButtonNavigation;
                }
                else
                {

                    Navigation newHWidgetButtonNavigation = new Navigation();
                    newHWidgetButtonNavigation.mode = Navigation.Mode.Explicit;
                    newHWidgetButtonNavigation.selectOnDown = hwidget.GetComponent<Button>();
                    newHWidgetButtonNavigation.selectOnUp = lastHWidget.GetComponent<Button>().navigation.selectOnUp;
                    lastHWidget.GetComponent<Button>().navigation = newHWidgetButtonNavigation;
                    lastHWidget.KeyNavegation = newHWidgetButtonNavigation;
                    newHWidgetButtonNavigation.selectOnDown = null;
                    newHWidgetButtonNavigation.selectOnUp = lastHWidget.GetComponent<Button>();
                    hwidget.GetComponent<Button>().navigation = newHWidgetButtonNavigation;
                    hwidget.KeyNavegation = newHWidgetButtonNavigation;

                }
                hwidget.ApplyData(res);

                lastHWidget = hwidget;
                lastHWidgetButton = hwidget.GetComponent<Button>();
            }

            if (lastHWidget != null)
            {

                Navigation afterComponentButtonNavigation = new Navigation();
                afterComponentButtonNavigation.mode = Navigation.Mode.Explicit;
                afterComponentButtonNavigation.selectOnDown = resultsDescriptor.BackButton;
                afterComponentButtonNavigation.selectOnUp = lastHWidget.GetComponent<Button>().navigation.selectOnUp;
                lastHWidget.GetComponent<Button>().navigation = afterComponentButtonNavigation;
                afterComponentButtonNavigation.selectOnDown = resultsDescriptor.BackButton.navigation.selectOnDown;
                afterComponentButtonNavigation.selectOnUp = lastHWidget.GetComponent<Button>();
                resultsDescriptor.BackButton.navigation = afterComponentButtonNavigation;
            }
            if (firstHWidgetButton != null && atlas != null)
            {
                Button currentButton = firstHWidgetButton.GetComponent<Button>();
                if (resultsParam.Length > 1)
                {
                    HSelectionButton.ChangeSprite(currentButton, BUTTON_POSITION_SPRITE.FIRST, atlas);
                }
                else
                {
                    HSelectionButton.ChangeSprite(currentButton, BUTTON_POSITION_SPRITE.ALONE, atlas);
                }
            }
            if (lastHWidgetButton != null && atlas != null)
            {
                Button currentButton = lastHWidgetButton.GetComponent<Button>();
                if (currentButton != firstHWidgetButton)
                {
                    HSelectionButton.ChangeSprite(currentButton, BUTTON_POSITION_SPRITE.LAST, atlas);
                }
            }
            resultsDescriptor.GridLevel2.SetLayoutHorizontal();
            resultsDescriptor.GridLevel2.SetLayoutVertical();
            EventSystem.current.SetSelectedGameObject(resultsDescriptor.BackButton.gameObject);
        }

        /// <summary>
        /// Releases both event-hub subscriptions made in InitializeComponent.
        /// </summary>
        private void OnDisable()
        {
            _eventHub.UnSubscribe(paramSubscription);
            _eventHub.UnSubscribe(paramValueSubscription);
        }
    }
}
