/*
 * Shows the chosen course's name, the current exercise's name and description, and one row per
 * training objective. ShowComponent finds the exercise by matching exercise IDs against the
 * "ExerciseID" context variable. It then calls CreateGoalParameters and selects the accept
 * control, falling back to cancel and then the component itself. CreateGoalParameters converts the
 * training manager's objectives into title/value pairs and adds an info row for each one to the
 * goals grid.
 */
#region

using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

#endregion

namespace TellaDor.HUD
{
	public class HCOM_TeachingPlanConfirm : AbstractHComponent
	{
		private IConfiguration _configuration;
		private IContextService _contextService;
		private ITrainingManagerGlobalService _trainingManagerGlobalService;
		private ParamDB _paramDB;
		protected HDES_TeachingPlanConfirm _teachingPlanDescriptor;

		[Inject]
		private void PostInject(IConfiguration configuration, IContextService contextService, 
			ITrainingManagerGlobalService trainingManagerGlobalService)
		{
			_configuration = configuration;
			_contextService = contextService;
			_trainingManagerGlobalService = trainingManagerGlobalService;
		}
		
		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			base.InitializeComponent(screen, descriptor);
			_teachingPlanDescriptor = (HDES_TeachingPlanConfirm) descriptor;
		}

		public override void ShowComponent(object screenData)
		{
			var teachingPlanScreenData = (HUDTeachingPlanScreenData)screenData;
			
			if (teachingPlanScreenData.IsNotNull())
			{
				_teachingPlanDescriptor.courseText.text = teachingPlanScreenData.course.Name;
				
				// The exercise is the one whose ID equals the "ExerciseID" context value; the same
				// lookup is repeated to get its description.
				_teachingPlanDescriptor.exerciseText.text = 
					teachingPlanScreenData.course.Exercise.ToList().Find(x => x.ID.Equals(_contextService.GetVariableValue<string>("ExerciseID"))).Name;

				_teachingPlanDescriptor.descriptionText.text =
					teachingPlanScreenData.course.Exercise.ToList().Find(x => x.ID.Equals(_contextService.GetVariableValue<string>("ExerciseID"))).Description;
			}
			
			CreateGoalParameters();
			EventSystem.current.SetSelectedGameObject(firtSelectedObject);
		}
		
		#region Params Auxiliar Methods
		
		private void CreateGoalParameters()
		{
			// With no objectives, no goal rows are added.
			if (_trainingManagerGlobalService.GetObjectives().Count == 0)
			{
				return;
			}

			var goals = ConvertToParameter(_trainingManagerGlobalService.GetObjectives().ToArray());
			GameObject xmlInfoParamPrefab = Resources.Load<GameObject>("XMLParamsInfoButton");

			foreach (var goal in goals)
			{
				var itemParamGO = HUDTools.AddChild(_teachingPlanDescriptor.gridGoals.gameObject, xmlInfoParamPrefab);
				var infoParam = itemParamGO.GetComponent<HDES_InfoParam>();

				if (infoParam != null)
				{
					// The title is the localized alias and the value is the repetition count as
					// text. For example, a goal with alias X and 3 repetitions shows
					// Localization.Get(X) with "3".
					infoParam.m_Title.text = Localization.Get(goal.key);
					if (goal.value.IsNotNull())
					{
						infoParam.SetParamValue(goal.value);
					}
				}
			}
		}

		private Param[] ConvertToParameter(TrainingManager.TMGoal[] tMGoal)
		{
			// Builds one Param per goal, in the same order, pairing the alias with the repetitions
			// converted to a string.
			Param[] goals = new Param[tMGoal.Length];

			for (int i = 0; i < tMGoal.Length; i++)
			{
				goals[i] = new Param(tMGoal[i].Alias, tMGoal[i].Repetitions.ToString());
			}
			
			return goals;
		}
		
		#endregion

		/// <summary>
		/// Prefers the accept selectable, then the cancel selectable, and falls back to the
		/// component's own object.
		/// </summary>
		public GameObject firtSelectedObject
		{
			get
			{
				if (_teachingPlanDescriptor.acceptSelectable != null)
				{
					return _teachingPlanDescriptor.acceptSelectable.gameObject.gameObject;
				}

				if (_teachingPlanDescriptor.cancelSelectable != null)
				{
					return _teachingPlanDescriptor.cancelSelectable.gameObject;
				}

				return gameObject;
			}
		}
	}
}
