/*
 * Shows the training objectives as goal rows, up to HDES_IG_GoalsPanel.MaxObjectives of them.
 * ShowComponent takes the objective list from the global training service, writes each row's
 * localized name and current value, and hides the unused rows. Update then refreshes the values
 * every frame by looking up each goal's live Objective in the scene service. Update does nothing
 * until ShowComponent has stored tmGoals.
 */
using System;
using System.Collections.Generic;
using MojoSharp.Context;
using MojoSharp.Context.Factories;
using TellaDor.Infrastructure.Session;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TrainingManager;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_GoalsPanel : AbstractHComponent
    {
        [Inject]
        private ITrainingManagerSceneService tmSceneService;

        [Inject]
        private ITrainingManagerGlobalService tmGlobalService;

        [Inject]
        private ILocalizationService localizationService;

        private HDES_IG_GoalsPanel descriptor;

        private List<TMGoal> tmGoals;

        public override void ShowComponent(object screenData)
        {
            // An empty objective list hides the whole panel and returns before tmGoals is set.
            if (tmGlobalService.GetObjectives().Count == 0)
            {
                gameObject.SetActive(false);
                return;
            }

            descriptor = GetComponent<HDES_IG_GoalsPanel>();

            tmGoals = tmGlobalService.GetObjectives();

            // Walks every slot, not just the goals. With two goals, the slots from index 2 up are
            // hidden.
            for (var i = 0; i < HDES_IG_GoalsPanel.MaxObjectives; i++)
            {
                if (tmGoals == null || tmGoals.Count <= i)
                {
                    descriptor.goals[i].SetActive(false);
                    continue;
                }

                descriptor.goals[i].SetGoalName(localizationService.Get(tmGoals[i].Alias));
                UpdateGoalValue(i);
            }
        }

        private void Update()
        {
            if (tmGoals == null)
                return;

            for (int i = 0; i < Math.Min(tmGoals.Count, HDES_IG_GoalsPanel.MaxObjectives); i++)
                UpdateGoalValue(i);
        }

        private void UpdateGoalValue(int index)
        {
            Objective objective = tmSceneService.GetObjective(tmGoals[index]);
            descriptor.goals[index].SetGoalValue(objective.CurrentValue, objective.GoalValue);
        }
    }
}
