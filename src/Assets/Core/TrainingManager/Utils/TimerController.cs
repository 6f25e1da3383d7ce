/*
 * Shows and edits the exercise duration as "minutes:seconds" in a TMP input field, while the
 * exercise keeps it as whole seconds in ExerciseTime. Construct subscribes to the template-loaded
 * event so the field refreshes after a load, and OnDestroy unsubscribes. Validate parses the text
 * back into seconds. Any malformed or out-of-range entry resets both the field and ExerciseTime to
 * the default.
 */
using TellaDor.Services;
using TMPro;
using UnityEngine;
using Zenject;

namespace TrainingManager.Utils
{
	public class TimerController : MonoBehaviour
	{
		public string DefaultValue = "30:00";

		private TMP_InputField _inputField;
		private ITrainingManagerEditorGlobalService _tmGlobalService;

		[Inject]
		private void Construct(ITrainingManagerEditorGlobalService tmGlobalService)
		{
			_tmGlobalService = tmGlobalService;
			_tmGlobalService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;
		}

		private void OnDestroy()
		{
			_tmGlobalService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
		}

		public void Refresh()
		{
			if (ObjectUtil.IsNull(_tmGlobalService.Exercise))
			{
				return;
			}
			
			ConvertTimeToSeconds();
		}

		private void ConvertTimeToSeconds()
		{
			// Example: 125 seconds gives minutes 2 and seconds 5, shown as "2:5". Only a zero part
			// is padded, so 605 shows as "10:5" and 0 as "00:00".
			var exerciseTime = _tmGlobalService.Exercise.ExerciseTime;
			int minutes = exerciseTime / 60;
			int seconds = exerciseTime - (minutes * 60);

			if (ObjectUtil.IsNull(_inputField))
			{
				// The input field is looked up on first use and cached for Validate and later
				// refreshes.
				_inputField = GetComponent<TMP_InputField>();
			}

			string minutesString = minutes.ToString();
			string secondsString = seconds.ToString();

			if (minutesString == "0")
			{
				minutesString = "00";
			}
			
			if (secondsString == "0")
			{
				secondsString = "00";
			}
			
			_inputField.text = $"{minutesString}:{secondsString}";
		}

		private void HandleOnLoadExerciseTemplateSuccess()
		{
			if(_tmGlobalService.Exercise != null && _tmGlobalService.Exercise.Parameters != null)
				ConvertTimeToSeconds();
		}

		public void Validate()
		{
			if (ObjectUtil.IsNull(_inputField))
			{
				_inputField = GetComponent<TMP_InputField>();
			}
			
			string[] time = _inputField.text.Split(':'); 

			if (time.Length != 2)
			{
				SetDefaultValue();
				return;
			}

			int minutes;
			int seconds;
			if (!int.TryParse(time[0], out minutes) || !int.TryParse(time[1], out seconds))
			{
				SetDefaultValue();
				return;
			}

			// Each part may be 0 to 60 inclusive, so "5:07" becomes 307 seconds and "60:60" is
			// accepted as 3660.
			if (minutes > 60 || seconds > 60)
			{
				SetDefaultValue();
				return;
			}

			if (minutes < 0 || seconds < 0)
			{
				SetDefaultValue();
				return;
			}
			
			_tmGlobalService.Exercise.ExerciseTime = (minutes * 60) + seconds;
		}

		private void SetDefaultValue()
		{
			_inputField.text = DefaultValue;
			// 1800 seconds matches "30:00" only while DefaultValue keeps its initial value in the
			// inspector.
			_tmGlobalService.Exercise.ExerciseTime = 1800;
		}
	}
}
