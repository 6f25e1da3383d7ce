/*
 * A ListViewCustom of TMGoal rows drawn by TableRowExerciseGoalComponent, adding no behaviour of
 * its own.
 */
using TellaDor.Configuration;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace TrainingManager.UI
{
	public class TableExerciseGoals : ListViewCustom<TableRowExerciseGoalComponent, TMGoal>
	{

	}
}
