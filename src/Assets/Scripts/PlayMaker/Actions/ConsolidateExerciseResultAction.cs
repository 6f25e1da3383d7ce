/*
 * Builds an ExerciseResult snapshot when its PlayMaker state is entered. It gathers infractions
 * and the normal and breakdown events from the injected event logger, the current statistics from
 * the context service, and one goal row per objective from the training manager services. OnEnter
 * resets two goal counters, then GetResultObjetives fills the goal list and adds to those counters
 * as it goes, so OnEnter reads the counters only after that call. The result is stored as the
 * context variable "ExerciseResults" and in the ResultObject FSM variable, and the action finishes
 * at once.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.EventLog;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Exercise")]
    public class ConsolidateExerciseResultAction : FsmStateAction
    {
        [UIHint(UIHint.FsmObject)]
        public FsmObject ResultObject;

        [Inject] protected EventHistoryLogger EventLogger;
        [Inject] protected IContextService ContextService;
        [Inject] protected ILocalizationService localizationService;
        /// <summary>
        /// When the global service is not bound, GetResultObjetives returns null and no goals are
        /// reported.
        /// </summary>
        [InjectOptional] protected ITrainingManagerSceneService TrainingManagerSceneService;
        [InjectOptional] protected ITrainingManagerGlobalService TrainingManagerGlobalService;

        protected IExtendedLogger logger = LogManager.Instance.GetLogger();

        /// <summary>
        /// Running totals over all objectives. They are fields because GetResultObjetives returns
        /// only the goal list and fills these as a side effect.
        /// </summary>
        private int _requiredGoals;
        private int _repetitionsOfGoals;
        
        public override void OnEnter()
        {
            base.OnEnter();
            
            ExerciseResult exerciseResult = ScriptableObject.CreateInstance<ExerciseResult>();
            exerciseResult.Infractions = EventLogger.infractionHistoryLog;
            // The new list holds the logged events first, followed by the breakdowns.
            exerciseResult.Events = new List<EventHistory>();
            exerciseResult.Events.AddRange(EventLogger.eventHistoryLog);
            exerciseResult.Events.AddRange(EventLogger.breakdownHistoryLog);
            exerciseResult.Statistics = ContextService.CurrentExerciseStatistics;
            
            // This reset is required because GetResultObjetives adds with +=. Without it,
            // re-entering the state would add onto the previous run's totals.
            _requiredGoals = 0;
            _repetitionsOfGoals = 0;
            exerciseResult.Goals = GetResultObjetives();
            exerciseResult.RepetitionsOfGoals = _repetitionsOfGoals;
            exerciseResult.RequiredGoals = _requiredGoals;

            ContextService.SetVariableValue("ExerciseResults", exerciseResult);
            ResultObject.Value = exerciseResult;

            Finish();
        }

        private List<Goal> GetResultObjetives()
        {
            // With no global training service, or one with no objectives, Goals is null and both
            // totals stay 0.
            if (ObjectUtil.IsNull(TrainingManagerGlobalService) || TrainingManagerGlobalService.GetObjectives().Count == 0)
            {
                return null;
            }

            List<Goal> goals = new List<Goal>();
            // Worked example: two objectives with goal/current values of 3/2 and 5/5 give
            // RequiredGoals 8 and RepetitionsOfGoals 7.
            foreach (TrainingManager.TMGoal objective in TrainingManagerGlobalService.GetObjectives())
            {
                MojoSharp.Context.Objective so = TrainingManagerSceneService.GetObjective(objective);
                Goal goal = new Goal();
                goal.Name = localizationService.Get(so.Name);
                goal.Required = so.GoalValue.ToString();
                goal.Repetitions = so.CurrentValue.ToString();
                // Achieved is stored as the string "1" or "0", not as a bool.
                goal.Achieved = so.Accomplished() ? "1" : "0";
                goals.Add(goal);
                _requiredGoals += so.GoalValue;
                _repetitionsOfGoals += so.CurrentValue;
            }

            return goals;
        }
    }
}
