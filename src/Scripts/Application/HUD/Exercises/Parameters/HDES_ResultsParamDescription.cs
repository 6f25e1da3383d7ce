using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Results screen description of the exercise parameter in focus: its title, text and icons, and the header
    /// rows with the scene, exercise time, infractions and praxis errors.
    /// </summary>
    public class HDES_ResultsParamDescription : AbstractHComponentDescriptor
    {
        public Text DescriptionRowHeaderLabel;
        public Text DescriptionsRowSceneText;
        public Text DescriptionsRowExerciseTimeText;
        public Text InfractionText;
        public Text PraxisErrorText;
        public Text ParamTitle;
        public Text ParamDescription;
        public Image ParamSprite;
        public Image ParamMiniSprite;
    }
}
