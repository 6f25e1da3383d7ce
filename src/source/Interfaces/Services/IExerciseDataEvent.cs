/*
 * Exposes an event raised with an exercise configuration and its parameters.
 */
namespace TellaDor.Services
{
    public interface IExerciseDataEvent
    {
        event ExerciseDataReceived OnExerciseDataReceived;
    }
}
