/*
 * Acts as a HUD button bound to one exercise. ApplyData fills exerciseData from an Exercise record
 * and chooses which grade icons are shown. ProcessOnSelect publishes exerciseData on the event
 * hub. SendData writes the exercise ID into the injected context service under "ExerciseID".
 */
using System;
using HutongGames.PlayMaker;
using TellaDor;
using static TellaDor.Exercises;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using static ProSimulador;
using HutongGames.PlayMaker.Actions;
using TellaDor.Internals;

namespace TellaDor.HUD
{
   public class HButtonExerciseAction : HFsmEventButton  
   {
      [Inject]
      private IContextService _contextService;
      [SerializeField] protected ExerciseInfo exerciseData;
      
      protected override void SendData(PlayMakerFSM playMakerFsm)
      {
         _contextService.SetVariableValue("ExerciseID", exerciseData.ID);
      }

      public override void ProcessOnSelect()
      {
         eventHUB.Publish(exerciseData);
      }
      public override void ApplyData(object data)
      {
         Exercise exercise = (Exercise)data;
         if (exercise == null)
         {
            return;
         }
         exerciseData.Name.text = exercise.Name;
         exerciseData.ID = exercise.ID;
         exerciseData.Description = exercise.Description;

         // A Type of "0" hides the type image, and any other value leaves that image's enabled
         // state as it was.
         if (exercise.Type.Equals("0"))
         {
            exerciseData.Type.enabled = false;
         }
         // A grade of zero or more shows exactly one icon: "7" shows the passed icon and "0" shows
         // the not-passed one. A negative grade such as "-1", or one rejected by IsNotNull, hides
         // both icons. A non-numeric grade makes int.Parse throw.
         if (ObjectUtil.IsNotNull(exercise.Calification) && int.Parse(exercise.Calification) >= 0)
         {
            exerciseData.PassedCalification.enabled = int.Parse(exercise.Calification) > 0;
            exerciseData.NoPassedCalification.enabled = !exerciseData.PassedCalification.enabled;
         }
         else
         {
            exerciseData.PassedCalification.enabled = false;
            exerciseData.NoPassedCalification.enabled = false;
         }
      }
      protected override void SetValues()
      {
         return;
      }
      public new static string ToString()
      {
         return typeof(HButtonExerciseAction).ToString();
      }
   }
}
