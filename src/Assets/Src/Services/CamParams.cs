/*
 * Captures two camera-related flags at construction: whether the product model is a PI model, and
 * whether the exercise template carries a parameter whose key is exactly BREATHALYZER_LEVEL
 * (case-sensitive).
 */
using System.Linq;
using TellaDor.Configuration;

namespace TellaDor.Services
{
    public class CamParams
    {
        public bool userBehavior;
        public bool isPI;

        public CamParams(IConfiguration config, IExerciseConfiguration exercise)
        {
            isPI = config.ProductModel.IsPI;
            userBehavior = exercise.ExerciseTemplate.Parameters.ToList().Any(x => x.key.Equals("BREATHALYZER_LEVEL"));
        }
    }
}
