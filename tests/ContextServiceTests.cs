using System.Collections.Generic;
using TellaDor;
using TellaDor.Services;
using Xunit;

namespace Program.Tests
{
    public class ContextServiceTests
    {
        [Fact]
        public void ParametersAreValidatedOnlyWhenThereAreSomeAndClearResetsThem()
        {
            var context = new ContextService(new BaseStudent(), new BaseInstructor());
            int validated = 0;
            context.OnExerciseParametersValidated += () => validated++;

            context.ValidateParameters(new Dictionary<string, string>());
            Assert.False(context.ExerciseParametersAreValid());
            Assert.Equal(0, validated);

            context.ValidateParameters(new Dictionary<string, string> { { "SCENARIO", "Testland" } });
            Assert.True(context.ExerciseParametersAreValid());
            Assert.Equal(1, validated);
            Assert.Equal("Testland", context.OriginalExerciseParameteres["SCENARIO"]);

            context.SetVariableValue("ReplayFilePath", "a.rpl");
            Assert.Equal("a.rpl", context.GetVariableValue<string>("ReplayFilePath"));

            context.Clear();
            Assert.False(context.ExerciseParametersAreValid());
            Assert.Empty(context.OriginalExerciseParameteres);
        }
    }
}
