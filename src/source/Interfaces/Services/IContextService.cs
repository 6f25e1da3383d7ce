/*
 * Global store of session context. It holds the current instructor, student, exercise
 * configuration and simulator info, the original and modified exercise parameter maps, and
 * statistics both as a map and as XML. It also keeps generic named variables that can be set, read
 * and cleared one at a time or all at once. ValidateParameters takes a parameter map,
 * ExerciseParametersAreValid reports validity, and an event exists for validation.
 */
using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
	public interface IContextService : IGlobalService
	{
		void Clear();

		void ClearVariable(string var);

		IInstructor CurrentInstructor { get;}

		IStudent CurrentStudent { get;}

		bool ExerciseParametersAreValid();

		event System.Action OnExerciseParametersValidated;

		void ValidateParameters(Dictionary<string, string> parameters);

		Dictionary<string, string> OriginalExerciseParameteres { get; }
		
		Dictionary<string, string> ModifiedExerciseParameteres { get; }
		
		Dictionary<string, string> CurrentExerciseStatistics { get; set; }
		
		string XmlStatistics { get; set; }
		
		IExerciseConfiguration CurrentExerciseConfiguration { get; set; }
		
		SimulatorInfo CurrentSimulatorInfo { get; set; }

		T GetVariableValue<T>(string name);

		void SetVariableValue<T>(string name, T value);
	}

}
