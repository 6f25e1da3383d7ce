using Host;
using TellaDor.Services.EnvironmentService;
using Xunit;

namespace Program.Tests
{
    public class EnvironmentTests
    {
        [Fact]
        public void TheExercisesWeatherChangesAndIsAnnounced()
        {
            var player = BehindTheChecks.LoadExercise();
            var environment = player.Container.Resolve<IEnvironmentService>();
            EnvironmentParams.TWeather? announced = null;
            environment.OnWeather += weather => announced = weather;
            Assert.Equal(EnvironmentParams.TWeather.SUNNY, environment.EnvironmentConfig.CurrentWeather);

            environment.SetModifier(EnvironmentParams.TWeather.RAINY);

            Assert.Equal(EnvironmentParams.TWeather.RAINY, announced);
            Assert.Equal(EnvironmentParams.TWeather.RAINY, environment.EnvironmentConfig.CurrentWeather);
        }
    }
}
