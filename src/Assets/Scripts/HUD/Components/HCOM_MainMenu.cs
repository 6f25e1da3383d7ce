/*
 * Sets up the main menu according to which practice modes the screen data allows. ShowComponent
 * shows the free practice and teaching plan entries as needed, sets the end-cap sprites and
 * rewires navigation around a hidden entry. It then picks and focuses the first selectable, and
 * the atlas loaded at injection supplies the sprites.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_MainMenu : AbstractHComponent
    {
        private HDES_MainMenu mainMenuDescriptor;
        private Atlas atlas;

        /// <summary>
        /// Guards against a repeated injection call fetching the atlas again.
        /// </summary>
        private bool initialized = false;

        [Inject]
        private void Initialize ()
        {
            if (!initialized) {
                initialized = true;
                atlas = _guiService.GetAtlas ("HUD_ComponentsAtlas.asset", null);
            }
        }

        #region INTERFACE METHODS

        public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent (screen, descriptor);

            mainMenuDescriptor = (HDES_MainMenu) descriptor;
        }

        public override void ShowComponent (object screenData)
        {
            // A null screenData throws here, before the cast.
            logger.Log ("Showing component [" + ComponentID + "] data [" + screenData.GetType ().ToString () + "]");

            // The cast throws InvalidCastException unless the data is FreePracticeScreenData.
            FreePracticeScreenData freePracticeData = (FreePracticeScreenData) screenData;

            mainMenuDescriptor.FreePracticeSelectable.gameObject.SetActive (freePracticeData.FreeExercise.IsFreeExercise ());
            mainMenuDescriptor.TeachingPlanSelectable.gameObject.SetActive (ObjectUtil.IsNotNull (freePracticeData.Exercises) && freePracticeData.Exercises.IsTeachingPlan ());

            Selectable firstSelectedItem = null;
            // Neither mode is available, so only Disconnect remains and it gets the standalone
            // sprite.
            if (!freePracticeData.FreeExercise.IsFreeExercise () && (!ObjectUtil.IsNotNull (freePracticeData.Exercises) || !freePracticeData.Exercises.IsTeachingPlan ())) {
                HSelectionButton.ChangeSprite (mainMenuDescriptor.DisconnectSelectable as Button, BUTTON_POSITION_SPRITE.ALONE, atlas);
                firstSelectedItem = mainMenuDescriptor.DisconnectSelectable;
            } else {
                // Only the teaching plan is available, so it becomes the top button and is
                // selected first.
                if (!freePracticeData.FreeExercise.IsFreeExercise ()) {
                    HSelectionButton.ChangeSprite (mainMenuDescriptor.TeachingPlanSelectable as Button, BUTTON_POSITION_SPRITE.FIRST, atlas);
                    firstSelectedItem = mainMenuDescriptor.TeachingPlanSelectable;
                } else if (!ObjectUtil.IsNotNull (freePracticeData.Exercises) || !freePracticeData.Exercises.IsTeachingPlan()) {
                    firstSelectedItem = mainMenuDescriptor.FreePracticeSelectable;
                    Navigation navigation = new Navigation ();
                    navigation.mode = Navigation.Mode.Explicit;
                    navigation.selectOnDown = mainMenuDescriptor.TeachingPlanSelectable.navigation.selectOnDown;
                    navigation.selectOnUp = mainMenuDescriptor.FreePracticeSelectable.navigation.selectOnUp;
                    mainMenuDescriptor.FreePracticeSelectable.gameObject.GetComponent<Button> ().navigation = navigation;

                    navigation.selectOnDown = mainMenuDescriptor.DisconnectSelectable.navigation.selectOnDown;
                    navigation.selectOnUp = mainMenuDescriptor.TeachingPlanSelectable.navigation.selectOnUp;
                    mainMenuDescriptor.DisconnectSelectable.gameObject.GetComponent<Button> ().navigation = navigation;
                } else { 
                    // Both modes are available here, and free practice is known to be true, so
                    // FreePractice is the one chosen.
                    firstSelectedItem = freePracticeData.FreeExercise.IsFreeExercise () ? mainMenuDescriptor.FreePracticeSelectable : mainMenuDescriptor.DisconnectSelectable;
                }
            }

            // Setting firstSelectedGameObject as well as SetSelectedGameObject gives the
            // EventSystem a default to select later, besides selecting the item now.
            EventSystem.current.firstSelectedGameObject = firstSelectedItem.gameObject;
            EventSystem.current.SetSelectedGameObject (firstSelectedItem.gameObject);
        }

        #endregion
    }
}
