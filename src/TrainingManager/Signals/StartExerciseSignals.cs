/*
 * Declares a Zenject signal type with no payload.
 */
using Zenject;

namespace TrainingManager.Signals
{
    public class StartExerciseAssetSignal : Signal<StartExerciseAssetSignal>
    { }
}
