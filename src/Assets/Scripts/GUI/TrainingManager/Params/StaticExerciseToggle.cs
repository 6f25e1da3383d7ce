/*
 * Mirrors one named exercise parameter as a toggle. On a template load, the parameter whose key
 * matches ParamName, ignoring case, turns the toggle on if its value is "ACTIVATE" in any case and
 * off for any other value. The toggle is left as it is when no such parameter exists.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    [RequireComponent(typeof(Toggle))]
    public class StaticExerciseToggle : MonoBehaviour
    {
        ITrainingManagerEditorGlobalService _tmService;

        public string ParamName;

        [Inject]
        private void Construct(ITrainingManagerEditorGlobalService tgc)
        {
            this._tmService = tgc;
            this._tmService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;
        }

        void OnDestroy()
        {
            _tmService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
        }

        private void HandleOnLoadExerciseTemplateSuccess()
        {
            Param param = _tmService.Exercise.Parameters.FirstOrDefault(x => x.key.Equals(ParamName, System.StringComparison.OrdinalIgnoreCase));
            if (param != null)
                GetComponent<Toggle>().isOn = param.value.Equals("ACTIVATE", System.StringComparison.OrdinalIgnoreCase);
        }

        public void HandleToggleEvent(bool selected)
        {
            // User changes write one of two fixed values; for example, true stores "ACTIVATE".
            _tmService.AddExerciseParam(ParamName, selected ? "ACTIVATE" : "DEACTIVATE");
        }
    }
}
