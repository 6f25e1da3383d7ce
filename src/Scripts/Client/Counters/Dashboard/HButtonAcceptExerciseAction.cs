/*
 * A HUD button that accepts an exercise. A click first saves the assigned parameters component,
 * then runs the base click handling. SetValues fills the title with localized text, and selection
 * publishes the button description on the event hub.
 */
using TellaDor.HUD;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using HutongGames.PlayMaker;
using TellaDor.Internals;
using TellaDor.Services;

public class HButtonAcceptExerciseAction : HFsmEventButton 
{
    /// <summary>
    /// Hidden in the Inspector. When it is null, a click skips saving and only runs the base
    /// handling.
    /// </summary>
    [HideInInspector]
    public AbstractParametersHComponent ExerciseParametersComponent;

    [SerializeField] protected ButtonDescriptionInfo buttonDescriptionData;

    public override void ProcessOnClick()
    {
        if (ExerciseParametersComponent != null)
        {         
            // Saving comes before base.ProcessOnClick, so anything the base click triggers sees
            // the saved parameters.
            ExerciseParametersComponent.SaveParameters();
        }
        base.ProcessOnClick();
    }

    protected override void SetValues()
    {
        if (ObjectUtil.IsNotNull(ButtonTitle))
        {
            ButtonTitle.text = _localization.Get(buttonDescriptionData.Title);
        }
    }

    public override void ProcessOnSelect()
    {
        eventHUB.Publish(buttonDescriptionData);
    }
}
