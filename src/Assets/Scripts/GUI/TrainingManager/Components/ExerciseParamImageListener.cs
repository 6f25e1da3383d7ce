/*
 * Shows the icon of the selected exercise parameter value on this object's Image. A selection asks
 * the GUI service for the value's atlas and sets the sprite at once if the atlas comes back
 * directly; otherwise OnAtlasReady sets it when the atlas arrives. A sprite that is resolved
 * before Awake has found the Image is held in a field and applied in Awake.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    public class ExerciseParamImageListener : MonoBehaviour
    {

        Image ownImage;
        Sprite _notInitializatedSprite;
        [Inject]
        IGUIService _guiService;

        ExerciseParamValue _currentExerciseParamValue;

        void Awake()
        {
            ownImage = GetComponent<Image>();

            if(ownImage != null && _notInitializatedSprite != null)
            {
                ownImage.sprite = _notInitializatedSprite;
                _notInitializatedSprite = null;
            }
        }

        public void HandleOnSelectExerciseParameter(ExerciseParamValue epv, bool selected)
        {
            // A deselection leaves the current sprite as it is.
            if (selected)
            {
                _currentExerciseParamValue = epv;

                // The callback reads _currentExerciseParamValue when it runs, so a late atlas
                // shows the icon of the newest selection.
                Atlas a = _guiService.GetAtlas(epv.Atlas, OnAtlasReady);

                if (a != null)
                    SetParameterSprite(a);
            }
        }

        private void SetParameterSprite(Atlas a)
        {
            if (ownImage != null)
                ownImage.sprite = a.GetSprite(_currentExerciseParamValue.Icon);
            else
                _notInitializatedSprite = a.GetSprite(_currentExerciseParamValue.Icon);
        }

        private void OnAtlasReady(UnityEngine.Object o)
        {
            Atlas a = (Atlas)o;
            SetParameterSprite(a);
        }
    }
}
