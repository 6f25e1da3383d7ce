using System;

namespace TrainingManager
{
	/// <summary>
	/// Parte Training Manager de una plantilla de ejercicio (fichero .tm): puntos de paso, triggers, assets,
	/// entidades, scripts, objetivos, recursos y modo de evaluación, tal como los abstrae TmExercise.
	/// </summary>
	[Serializable]
	public class TrainingManagerExercise : TmExercise
	{
		public TrainingManagerExercise()
		{
		}
	}
}
