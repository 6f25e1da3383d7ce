/*
 * Binds three toggles to the exercise's evaluation modes: objectives, points and evaluation. A
 * change to any toggle sends all three states together to SetTrainingManagerEvaluationMode.
 * Refresh copies the modes of the loaded exercise into the toggles while the listeners are
 * detached. A template load also caches the modes in fields, but Awake alone reads them.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    public class StaticExerciseObjetiveController : MonoBehaviour
    {
        ITrainingManagerEditorGlobalService _tmService;

        public Toggle Objectives, Points, Evaluation;

        private bool _objetiveState, _pointState, _evaluationState;


        void Awake()
        {
            // Listeners are attached before the cached states are applied, so any toggle that
            // changes here sends the three states to the service at once.
            AddTogglesListeners();
            Objectives.isOn = _objetiveState;
            Points.isOn = _pointState;
            Evaluation.isOn = _evaluationState;
        }

        [Inject]
        private void Construct(ITrainingManagerEditorGlobalService tgc)
        {
            _tmService = tgc;
            _tmService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;

        }

        private void HandleOnLoadExerciseTemplateSuccess()
        {
            // These cached values reach the toggles only if a template loads before Awake runs.
            _objetiveState = _tmService.Exercise.TrainingManagerExercise.EvaluationModeObjetives;
            _pointState = _tmService.Exercise.TrainingManagerExercise.EvaluationModePoints;
            _evaluationState = _tmService.Exercise.TrainingManagerExercise.EvaluationModeEvaluation;
        }

        public void Refresh()
        {
            if (ObjectUtil.IsNull(_tmService.Exercise))
                return;

            // With the listeners detached, loading the values cannot send up to three partial
            // updates back to the service.
            DestroyTogglesListeners();
            Objectives.isOn = _tmService.Exercise.TrainingManagerExercise.EvaluationModeObjetives;
            Points.isOn = _tmService.Exercise.TrainingManagerExercise.EvaluationModePoints;
            Evaluation.isOn = _tmService.Exercise.TrainingManagerExercise.EvaluationModeEvaluation;
            AddTogglesListeners();
        }

        /// <summary>
        /// The selected argument is ignored, and all three toggles are read on each call.
        /// </summary>
        public void HandleToggleEvent(bool selected)
        {
            _tmService.SetTrainingManagerEvaluationMode(Objectives.isOn, Points.isOn, Evaluation.isOn);
        }

        void OnDestroy()
        {
            _tmService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
            DestroyTogglesListeners();
        }

        void AddTogglesListeners()
        {
            Objectives.onValueChanged.AddListener(HandleToggleEvent);
            Points.onValueChanged.AddListener(HandleToggleEvent);
            Evaluation.onValueChanged.AddListener(HandleToggleEvent);
        }

        void DestroyTogglesListeners()
        {
            Objectives.onValueChanged.RemoveListener(HandleToggleEvent);
            Points.onValueChanged.RemoveListener(HandleToggleEvent);
            Evaluation.onValueChanged.RemoveListener(HandleToggleEvent);
        }
    }
}
