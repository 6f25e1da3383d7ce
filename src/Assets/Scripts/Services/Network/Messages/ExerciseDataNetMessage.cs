using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.ExerciseData: the exercise configuration of the session (its id, texts, time and parameters
	/// when it has them), the id and texts of its template, and the exercise parameters.
	/// </summary>
	public class ExerciseDataNetMessage : BaseNetMessage
	{
		public string configurationId;
		public string title;
		public string description;
		public int exerciseTime;
		public string[] parameterKeys;
		public string[] parameterValues;
		public string[][] parameterDomains;
		public string templateId;
		public string templateTitle;
		public string templateDescription;
		public string[] paramKeys;
		public string[] paramValues;

		public ExerciseDataNetMessage()
		{
		}

		public ExerciseDataNetMessage(IExerciseConfiguration configuration, Dictionary<string, string> exerciseParams)
		{
			IExerciseTemplate template = configuration.ExerciseTemplate;
			if (ObjectUtil.IsNotNull(template))
			{
				templateId = template.Id;
				templateTitle = template.Title;
				templateDescription = template.Description;
			}

			var data = configuration as BaseExerciseConfiguration;
			if (ObjectUtil.IsNotNull(data))
			{
				configurationId = data.Id;
				exerciseTime = data.ExerciseTime;
				// Title and Description fall back on the template's
				title = ObjectUtil.IsNotNull(template) ? data.Title : null;
				description = ObjectUtil.IsNotNull(template) ? data.Description : null;
				Param[] parameters = data.Parameters ?? new Param[0];
				parameterKeys = parameters.Select(p => p.key).ToArray();
				parameterValues = parameters.Select(p => p.value).ToArray();
				parameterDomains = parameters.Select(p => p.values ?? new string[0]).ToArray();
			}

			var values = exerciseParams ?? new Dictionary<string, string>();
			paramKeys = values.Keys.ToArray();
			paramValues = values.Values.ToArray();
		}

		/// <summary>
		/// The exercise configuration again; its template is made from the id and texts sent (the receiver takes
		/// the template of that id from its own database).
		/// </summary>
		public IExerciseConfiguration GetConfiguration()
		{
			var configuration = new ExerciseConfiguration();
			if (!string.IsNullOrEmpty(templateId))
			{
				configuration.ExerciseTemplate = new ExerciseTemplate(templateId, templateTitle, templateDescription);
				configuration.ExerciseTemplateId = templateId;
			}

			configuration.Id = configurationId;
			configuration.Title = title;
			configuration.Description = description;
			configuration.ExerciseTime = exerciseTime;
			int count = parameterKeys == null ? 0 : parameterKeys.Length;
			var parameters = new Param[count];
			for (int i = 0; i < count; i++)
			{
				parameters[i] = new Param(parameterKeys[i], At(parameterValues, i), parameterDomains != null && i < parameterDomains.Length ? parameterDomains[i] : null);
			}

			configuration.Parameters = parameters;
			return configuration;
		}

		public Dictionary<string, string> GetParameters()
		{
			var parameters = new Dictionary<string, string>();
			int count = paramKeys == null ? 0 : paramKeys.Length;
			for (int i = 0; i < count; i++)
			{
				parameters[paramKeys[i]] = At(paramValues, i);
			}

			return parameters;
		}

		private static string At(string[] values, int index)
		{
			return values != null && index < values.Length ? values[index] : null;
		}
	}
}
