/*
 * Acts as a HUD button bound to one course. ApplyData copies a Course record into the serialized
 * courseData fields, and ProcessOnSelect publishes courseData on the event hub. SendData builds a
 * new HUDTeachingPlanScreenData from courseData and stores it in the PlayMaker global object
 * variable "gCourseInfo". Until ApplyData runs, the other two methods carry whatever courseData
 * was serialized with.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using HutongGames.PlayMaker.Actions;
using TellaDor.Internals;

namespace TellaDor.HUD
{
   public class HButtonCourseAction : HFsmEventButton
   {
      [SerializeField] protected CourseInfo courseData;
      
      protected override void SendData(PlayMakerFSM playMakerFsm)
      {
         // A new ScriptableObject is created on every send, so each value handed to PlayMaker is a
         // separate instance.
         HUDTeachingPlanScreenData HUDTPScreen = ScriptableObject.CreateInstance<HUDTeachingPlanScreenData>();
         //Setting the Data to the HUDTPScreen
         HUDTPScreen.course.ID = courseData.ID;
         HUDTPScreen.course.Name = courseData.Name.text;
         HUDTPScreen.course.Description = courseData.Description;
         HUDTPScreen.course.Exercise = courseData.Exercises;

         FsmObject fsm = FsmVariables.GlobalVariables.GetFsmObject("gCourseInfo");
         // When the global variable is not found, the screen data built above is simply dropped.
         if (ObjectUtil.IsNotNull(fsm))
         {
            fsm.Value = HUDTPScreen;
         }
      }
      public override void ProcessOnSelect()
      {
         eventHUB.Publish(courseData);
      }
      public override void ApplyData(object data)
      {
         Course course = (Course)data;
         // Null data leaves courseData unchanged, while data of any type other than Course makes
         // the cast above throw.
         if (course == null)
         {
            return;
         }
         courseData.Name.text = course.Name;
         courseData.ID = course.ID;
         courseData.Description = course.Description;
         courseData.Exercises = course.Exercise;
      }

      protected override void SetValues()
      {
         return;
      }

      public new static string ToString()
      {
         return typeof(HButtonCourseAction).ToString();
      }
   }
}
