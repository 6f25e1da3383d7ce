using System.Linq;
using TellaDor.Configuration;
using UnityEngine.EventSystems;

namespace TellaDor.HUD
{
    /// <summary>
    /// The free practice menu (HDES_FreePracticeMenu): it holds the exercise that the login offers the trainee
    /// (FreePracticeScreenData) with the values of its parameters, which the parameter widgets change (StoreParameter);
    /// its grid has a row (HWID_ExerciseParameterHSelectionButton) for each parameter that the exercise offers more than one
    /// value for, made as HCOM_Configuration makes its own; its accept button saves them in the context
    /// (HButtonAcceptExerciseAction) before it sends its FSM event.
    /// </summary>
    public class HCOM_FreePracticeMenu : AbstractParametersHComponent
    {
        private HDES_FreePracticeMenu freePracticeDescriptor;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            freePracticeDescriptor = (HDES_FreePracticeMenu)descriptor;
            MenuGrid = freePracticeDescriptor.GridGameObject;

            HButtonAcceptExerciseAction acceptButton = freePracticeDescriptor.AcceptButton.GetComponent<HButtonAcceptExerciseAction>();
            if (acceptButton != null)
            {
                acceptButton.ExerciseParametersComponent = this;
            }
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            FreePracticeScreenData freePracticeData = screenData as FreePracticeScreenData;
            if (freePracticeData != null && freePracticeData.ExerciseConfiguration != null)
            {
                exerciseConfiguration = freePracticeData.ExerciseConfiguration;
                _modifiedParameters.Clear();
                foreach (Param parameter in exerciseConfiguration.ExerciseTemplate.Parameters)
                {
                    StoreParameter(parameter.key, parameter.value);
                    ExerciseParam offered = parameter.values != null && parameter.values.Length > 1 ? configuration.SimulationParametersDB.GetClonedParamByID(parameter.key) : null;
                    if (offered != null)
                    {
                        offered.Values = parameter.values.Select(offered.GetValue).Where(value => value != null).ToArray();
                        HWidget row = _guiService.CreateHUDElement(offered.GetType().ToString(), MenuGrid.gameObject);
                        row.ParentComponent = this;
                        row.ApplyData(offered);
                    }
                }
            }

            RefreshGridPosition();
            EventSystem.current.SetSelectedGameObject(freePracticeDescriptor.AcceptButton.gameObject);
        }
    }
}
