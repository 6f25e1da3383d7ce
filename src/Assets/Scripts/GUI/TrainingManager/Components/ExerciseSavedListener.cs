/*
 * Keeps this Button non-interactable each time the object is enabled, and makes it interactable
 * when TMConfigMenu reports a saved exercise; it listens only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    public class ExerciseSavedListener : MonoBehaviour
    {
        TMConfigMenu _tmConfigMenu;
        Button _button;

        void Awake()
        {
            _button = GetComponent<Button>();
            _button.interactable = false;
        }

        private void OnEnable()
        {
            _button.interactable = false;
            // _tmConfigMenu is set only by the injected Construct, so injection must happen before
            // the first OnEnable.
            _tmConfigMenu.OnExerciseSaved += HandleOnExerciseSaved;

        }

        private void OnDisable()
        {
            _tmConfigMenu.OnExerciseSaved -= HandleOnExerciseSaved;
        }

        [Inject]
        void Construct(TMConfigMenu tmm)
        {
            _tmConfigMenu = tmm;
        }

        void HandleOnExerciseSaved()
        {
            _button.interactable = true;
        }
    }
}
