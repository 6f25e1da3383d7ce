/*
 * Shows the exercise title and description and keeps the editor service's Title and Description
 * aliases in step with them. Refresh runs on each template load. A non-empty title or description
 * is resolved through GetLocution, and the alias and the shown text both come from the result. An
 * empty one shows a localized default key instead. SetTitle and SetDescription apply a chosen text
 * the same way.
 */
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TMPro;
using TrainingManager.Utils;
using UnityEngine;
using Zenject;

namespace TrainingManager.UI
{
    public class GlobalExerciseParamsController : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI DescriptionText;

        /// <summary>
        /// These are keys passed to the localization service, not text that is shown as it is.
        /// </summary>
        public string DefaultTitleText = "Locution_1187";
        public string DefaultDescriptionText = "Locution_1189";

        public TimerController Timer;

        private ITrainingManagerEditorGlobalService _itmGlobalService;
        private TrainingManagerEditorGlobalService _tmGlobalService;

        private ILocalizationService _localization;

        private void Awake()
        {
        }

        [Inject]
        private void Construct(ITrainingManagerEditorGlobalService tgc, ILocalizationService loc)
        {
            _localization = loc;

            _itmGlobalService = tgc;
            _itmGlobalService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;

            // The "as" cast gives null when the injected service is another implementation, and
            // Refresh, SetTitle and SetDescription use this field.
            _tmGlobalService = _itmGlobalService as TrainingManagerEditorGlobalService;
        }

        private void HandleOnLoadExerciseTemplateSuccess()
        {
            Refresh();
        }

        public void Refresh()
        {
            if (ObjectUtil.IsNull(_itmGlobalService.Exercise))
                return;

            // Only an empty string picks the default branch; a null title goes to the lookup.
            if (_itmGlobalService.Exercise.Title != string.Empty)
            {
                TMText title = _tmGlobalService.GetLocution(_itmGlobalService.Exercise.Title);
                // If the lookup finds nothing, both the alias and the shown title keep their
                // previous values.
                if (ObjectUtil.IsNotNull(title))
                {
                    _tmGlobalService.Title = title.Alias;
                    TitleText.text = title.Text;
                }
            }
            else
            {
                // The default branch changes only the shown text and leaves the service's Title
                // alias untouched.
                TitleText.text = _localization.Get(DefaultTitleText);
            }

            if (_itmGlobalService.Exercise.Description != string.Empty)
            {
                TMText description = _tmGlobalService.GetLocution(_itmGlobalService.Exercise.Description);
                if (ObjectUtil.IsNotNull(description))
                {
                    _tmGlobalService.Description = description.Alias;
                    DescriptionText.text = description.Text;
                }
            }
            else
            {
                DescriptionText.text = _localization.Get(DefaultDescriptionText);
            }
        }

        /// <summary>
        /// text must not be null, and its Alias is stored while its Text is shown.
        /// </summary>
        public void SetTitle(TMText text)
        {
            _tmGlobalService.Title = text.Alias;
            TitleText.text = text.Text;
        }

        public void SetDescription(TMText text)
        {
            _tmGlobalService.Description = text.Alias;
            DescriptionText.text = text.Text;
        }

        void OnDestroy()
        {
            _itmGlobalService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
        }
    }
}
