/*
 * Forwards this toggle turning on to its ToggleGroupController as a selection of ParamName.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;
using TellaDor.Configuration;
using TellaDor.Services.TrainingManager;

namespace TrainingManager.UI{
	public class ExerciseToggle : MonoBehaviour {

        [HideInInspector]
        public ToggleGroupController ToggleGroupController;

        public string ParamName;

        public void HandleToggleEvent(bool selected)
        {
            // Turning off is ignored, and so is a toggle with no controller, such as the ones
            // AdvancedVehicleConfig creates.
            if(selected && ObjectUtil.IsNotNull(ToggleGroupController))
                ToggleGroupController.HandleSelectedExerciseParameter(ParamName, true);
        }
    }
}
