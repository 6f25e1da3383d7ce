/*
 * Shows the exercises of one course as a vertical, keyboard-navigable button list. Injection runs
 * Initialize once for the button map and atlas, InitializeComponent binds the descriptor's grid
 * and back button, and ShowComponent rebuilds the content from HUDTeachingPlanScreenData each time
 * it is shown. A header labelled with the course name comes first, then one button per exercise.
 * All are chained with explicit up/down links that run from the back button through every exercise
 * and back again, and focus lands on the first exercise.
 */
using TellaDor.Configuration;
using TellaDor.Localisation;
using TellaDor.Services;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_ExercisesTeachingPlan : AbstractParametersHComponent
    {
        /// <summary>
        /// Maps each exercise ID to its button widget for the current display; cleared at the start
        /// of every ShowComponent.
        /// </summary>
        private Dictionary<string, HWidget> menuButtons;

        private Param[] exerciseParameters;

        private Exercises.Exercise[] _exercises;

        private HDES_ExercisesTeachingPlan exercisesDescriptor;

        private Atlas atlas;

        /// <summary>
        /// Set by the first Initialize call so later injections keep the existing map and atlas.
        /// </summary>
        private bool initialized;

        private ScrollRect _cachedUIDragScrollView;

        public override string ComponentID => GetType().ToString();

        void Awake()
        {
            // Null when the object has no ScrollRect.
            _cachedUIDragScrollView = GetComponent<ScrollRect>();
        }

        [Inject]
        private void Initialize()
        {
            if (!initialized)
            {
                initialized = true;
                menuButtons = new Dictionary<string, HWidget>();
                atlas = _guiService.GetAtlas("HUD_ComponentsAtlas.asset", null);
            }
        }

        /// <summary>
        /// Throws on a descriptor that is not HDES_ExercisesTeachingPlan; the grid is laid out once
        /// here and again after each show adds its widgets.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            exercisesDescriptor = (HDES_ExercisesTeachingPlan)descriptor;
            MenuGrid = exercisesDescriptor.GridGameObject;

            (MenuGrid as UIGrid).SetLayoutHorizontal();
            (MenuGrid as UIGrid).SetLayoutVertical();
        }

        public override void ShowComponent(object screenData)
        {
            // Screen data of another type throws InvalidCastException, and null screen data makes
            // the course access below throw.
            HUDTeachingPlanScreenData HUDTeachingPlanScreenData = (HUDTeachingPlanScreenData)screenData;
            _exercises = ((HUDTeachingPlanScreenData)HUDTeachingPlanScreenData).course.Exercise;

            // widget holds the latest exercise widget and widget2 the first, while button is the
            // header's Button and button2 the last exercise's Button.
            HWidget widget = null;
            HWidget widget2 = null;
            Button button = null;
            Button button2 = null;
            menuButtons.Clear();
            HWidget hwidget = _guiService.CreateHUDElement(HWID_ExerciseParamHUnselectableButton.ToString(), MenuGrid.gameObject);
            hwidget.ParentComponent = this;
            hwidget.ApplyData(HUDTeachingPlanScreenData.course.Name);
            if (button == null)
            {
                button = hwidget.GetComponent<Button>();
            }
            // An empty Exercise array skips the loop, leaving no navigation loop, no LAST sprite
            // and no selection.
            for (int i = 0; i < _exercises.Length; i++)
            {
                HWidget hwidget2 = _guiService.CreateHUDElement(HButtonExerciseAction.ToString(), MenuGrid.gameObject);
                hwidget2.ParentComponent = this;
                if (widget2 == null)
                {
                    widget2 = hwidget2;
                    // Navigation is a value type and assignment copies it, so reusing the local
                    // for the exercise button leaves the back button's settings intact.
                    Navigation navigation = default(Navigation);
                    navigation.mode = Navigation.Mode.Explicit;
                    // The back button now moves down into the first exercise, and the first
                    // exercise moves up to the back button.
                    navigation.selectOnDown = hwidget2.GetComponent<Button>();
                    navigation.selectOnUp = exercisesDescriptor.BackButton.navigation.selectOnUp;
                    exercisesDescriptor.BackButton.navigation = navigation;
                    navigation.selectOnDown = null;
                    navigation.selectOnUp = exercisesDescriptor.BackButton;
                    hwidget2.GetComponent<Button>().navigation = navigation;
                    hwidget2.KeyNavegation = navigation;
                }
                else
                {
                    Navigation navigation2 = default(Navigation);
                    navigation2.mode = Navigation.Mode.Explicit;
                    navigation2.selectOnDown = hwidget2.GetComponent<Button>();
                    // Keeps the previous button's up link while making this button its down link.
                    navigation2.selectOnUp = widget.GetComponent<Button>().navigation.selectOnUp;
                    widget.GetComponent<Button>().navigation = navigation2;
                    widget.KeyNavegation = navigation2;
                    navigation2.selectOnDown = null;
                    navigation2.selectOnUp = widget.GetComponent<Button>();
                    hwidget2.GetComponent<Button>().navigation = navigation2;
                    hwidget2.KeyNavegation = navigation2;
                }
                hwidget2.ApplyData(_exercises[i]);
                button2 = hwidget2.GetComponent<Button>();
                widget = hwidget2;
                if (_cachedUIDragScrollView != null && hwidget2.UIDragScrollViewComponent != null)
                {
                    _ = _cachedUIDragScrollView;
                }
                // Duplicate exercise IDs make Add throw ArgumentException.
                menuButtons.Add(_exercises[i].ID, hwidget2);
            }
            // Wraps the chain. With exercises E1 and E2, E2 gets down to back and keeps up to E1,
            // while back gets up to E2 and keeps down to E1.
            if (widget != null)
            {
                Navigation navigation3 = default(Navigation);
                navigation3.mode = Navigation.Mode.Explicit;
                navigation3.selectOnDown = exercisesDescriptor.BackButton;
                navigation3.selectOnUp = widget.GetComponent<Button>().navigation.selectOnUp;
                widget.GetComponent<Button>().navigation = navigation3;
                widget.KeyNavegation = navigation3;
                navigation3.selectOnDown = exercisesDescriptor.BackButton.navigation.selectOnDown;
                navigation3.selectOnUp = widget.GetComponent<Button>();
                exercisesDescriptor.BackButton.navigation = navigation3;
            }

            if (button != null && atlas != null)
            {
                Button hslButton = button.GetComponent<Button>();
                // Two or more exercises give the header the FIRST sprite; otherwise it gets ALONE.
                if (_exercises.Length > 1)
                {
                    HSelectionButton.ChangeSprite(hslButton, BUTTON_POSITION_SPRITE.FIRST, atlas);
                }
                else
                {
                    HSelectionButton.ChangeSprite(hslButton, BUTTON_POSITION_SPRITE.ALONE, atlas);
                }
            }
            if (button2 != null && atlas != null)
            {
                Button hslButton2 = button2.GetComponent<Button>();
                // Whenever an exercise exists, the last exercise button is a different Button from
                // the header, so it gets the LAST sprite.
                if (button2 != button)
                {
                    HSelectionButton.ChangeSprite(hslButton2, BUTTON_POSITION_SPRITE.LAST, atlas);
                }
            }
            (MenuGrid as UIGrid).SetLayoutHorizontal();
            (MenuGrid as UIGrid).SetLayoutVertical();
            // Gives keyboard or gamepad focus to the first exercise so navigation starts at the
            // top of the list.
            if (widget2 != null)
            {
                EventSystem.current.SetSelectedGameObject(widget2.gameObject);
            }
        }

        public void OnDrag(PointerEventData eventData)
        { }
    }
}
