/*
 * Popup data for exercise parameters. Title and message come from the configuration's exercise
 * template when both the configuration and its template are non-null, and otherwise from locally
 * stored values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.HUD
{
	public class ExerciseParamsPopupData : PopUpData
	{
		public Dictionary<string, string> Params;
		public IExerciseConfiguration ExerciseConfiguration;

		string _title;
		public override string title 
		{ 
			get 
			{ 
				if(ObjectUtil.IsNotNull(ExerciseConfiguration) 
				   && 
				   ObjectUtil.IsNotNull(ExerciseConfiguration.ExerciseTemplate))
				{
					return ExerciseConfiguration.ExerciseTemplate.Title; 
				}
				// Setters write only the local fields, so a set value stays hidden while a
				// template is present.
				return _title; 	
			}
			set
			{
				_title = value;
			}
		}

		string _message;
		public override string message 
		{ 
			get 
			{ 
				if(ObjectUtil.IsNotNull(ExerciseConfiguration) 
				   && 
				   ObjectUtil.IsNotNull(ExerciseConfiguration.ExerciseTemplate))
				{
					return ExerciseConfiguration.ExerciseTemplate.Description; 
				}
				return _message; 
			}
			set
			{
				_message = value;
			}
		}
	}
}
