/*
 * Builds a single-choice toggle group for one exercise parameter, ParamToPopulate, and keeps it in
 * step with the editor service. At injection it creates one toggle per allowed value id, names it
 * by the id and labels it from the original parameter database. A toggle that turns on reaches
 * HandleSelectedExerciseParameter through its ExerciseToggle, which stores the id and raises
 * OnSelectedEvent with that value's details. On each template load the toggles are set from the
 * exercise's parameters.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    public class ToggleGroupController : MonoBehaviour
    {
        /// <summary>
        /// While this is empty, HandleSelectedExerciseParameter ignores every selection.
        /// </summary>
        public string ParamToPopulate = "";

        public GameObject ChildPanel;

        public Toggle ToggleItem;

        public ToggleGroup ToggleGroup;

        [SerializeField]
        public ExerciseParameterEvent OnSelectedEvent;

        /// <summary>
        /// Holds the created toggles in creation order, so options[0] is the first value id.
        /// </summary>
        List<Toggle> options = new List<Toggle>();

        public bool forceInit;

        public bool disableOnLoadExercise;

        private ITrainingManagerEditorGlobalService _trainingManagerGlobalService;
        private ILocalizationService _localizationService;
        private IConfiguration _configuration;

        void Awake()
        {
        }

        [Inject]
        private void Construct(ITrainingManagerEditorGlobalService tmGlobalService, IConfiguration configuration, ILocalizationService localizationService)
        {

            _trainingManagerGlobalService = tmGlobalService;

            _configuration = configuration;

            _localizationService = localizationService;

            // FillParamValues runs at injection, so ParamToPopulate, ToggleItem and ChildPanel
            // must already come from serialized data.
            FillParamValues();


            _trainingManagerGlobalService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;

        }

        void OnDestroy()
        {
            _trainingManagerGlobalService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
        }

        private void HandleOnLoadExerciseTemplateSuccess()
        {
            // Every child of ChildPanel is visited and must carry a Toggle, not just the toggles
            // created here.
            for (int i = 0; i < ChildPanel.transform.childCount; i++)
            {
                if (_trainingManagerGlobalService.Exercise != null && _trainingManagerGlobalService.Exercise.Parameters != null)
                {
                    Toggle toggle = ChildPanel.transform.GetChild(i).GetComponent<Toggle>();


                    // The match compares parameter values only, under any key. For example, a
                    // toggle named "X" turns on if any parameter has the value "X".
                    if (_trainingManagerGlobalService.Exercise.Parameters.FirstOrDefault(x => x.value == toggle.name) != null)
                    {
                        toggle.isOn = true;
                    }
                    else
                    {
                        toggle.isOn = false;
                    }

                    if (disableOnLoadExercise)
                    {
                        // Toggles stay locked until Refresh makes them interactable again.
                        toggle.interactable = false;
                    }
                }
            }
        }

        public void Refresh()
        {
            for (int i = 0; i < ChildPanel.transform.childCount; i++)
            {
                Toggle toggle = ChildPanel.transform.GetChild(i).GetComponent<Toggle>();
                toggle.interactable = true;
                toggle.isOn = false;
            }
        }

        public void SetDefaultValue()
        {
            // A default is chosen only when the parameter has no stored value. It turns on the
            // first created toggle, so an empty options list would fail here.
            if (string.IsNullOrEmpty(_trainingManagerGlobalService.GetExerciseParam(ParamToPopulate)) && ObjectUtil.IsNotNull(options))
            {
                options[0].isOn = true;
            }
            
        }

        void FillParamValues()
        {
            options.Clear();
            int i = 0;
            foreach (string id in _trainingManagerGlobalService.GetParamValues(ParamToPopulate))
            {
                // Each id must exist in the original database under ParamToPopulate, because the
                // lookup's result is used without a check.
                ExerciseParamValue vehicle = _configuration.OriginalSimParametersDB.GetParamByID(ParamToPopulate).GetValue(id);

                Toggle newOption = Instantiate(ToggleItem, ChildPanel.transform);
                newOption.isOn = false;

                newOption.name = id;
                // The shared ToggleGroup keeps at most one of these toggles on at a time.
                newOption.group = ToggleGroup;
                options.Add(newOption);
                ExerciseToggle exerciseToggle = newOption.GetComponent<ExerciseToggle>();
                // This back-reference is what lets the ExerciseToggle forward its selection to
                // this controller.
                exerciseToggle.ToggleGroupController = this;
                exerciseToggle.ParamName = id;

                newOption.GetComponentInChildren<TextMeshProUGUI>().text = _localizationService.Get(vehicle.Title);

                i++;
            }


        }

        public void HandleSelectedExerciseParameter(string paramName, bool selected)
        {
            if (!selected || string.IsNullOrEmpty(ParamToPopulate) || string.IsNullOrEmpty(paramName))
                return;

            // The selected toggle's id becomes the parameter value, which is also what the
            // template-load match compares against.
            _trainingManagerGlobalService.AddExerciseParam(ParamToPopulate, paramName);

            var paramValue = _configuration.OriginalSimParametersDB.GetParamByID(ParamToPopulate).GetValue(paramName);

            // The (value, true) pair matches the signature of
            // ExerciseParamImageListener.HandleOnSelectExerciseParameter.
            OnSelectedEvent.Invoke(paramValue, true);

        }


    }
}
