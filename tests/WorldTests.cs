using System.Linq;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Xunit;
using Engine = UnityEngine.StandIn.Engine;

namespace Program.Tests
{
    public class WorldTests
    {
        [Fact]
        public void TheExercisesWeatherAndDaytimeReachTheSkyTheFogAndTheGrounds()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var environment = player.Container.Resolve<IEnvironmentService>();
            var sky = EnviroSky.instance;
            var grounds = Object.FindObjectOfType<ExtendedGroundMaterialManager>();
            var wind = Object.FindObjectOfType<DragForceManager>();
            var asphalt = grounds.GetExtendedGroundMaterial("Asphalt");
            Assert.Equal(12, sky.GameTime.Hours);
            Assert.Equal("Clear Sky", sky.Weather.currentActiveWeatherPreset.name);
            Assert.Equal(0.0001f, sky.Weather.currentActiveWeatherPreset.fogDensity, 6);
            Assert.Equal(1f, asphalt.CurrentGrip, 3);
            Assert.Equal(Vector3.right * 30f, wind.mainVelocity);

            environment.SetModifier(EnvironmentParams.TWeather.RAINY);
            environment.SetModifier(EnvironmentParams.TModifier.FOG, true);
            environment.NextDaytime();
            environment.SetWindIntensity(EnvironmentParams.TIntensity.HIGH);

            Assert.Equal("Light Rain", sky.Weather.currentActiveWeatherPreset.name);
            Assert.Equal(0.0006f + 0.004f, sky.Weather.currentActiveWeatherPreset.fogDensity, 6);
            Assert.Equal(19, sky.GameTime.Hours);
            Assert.Equal(0.85f, asphalt.CurrentGrip, 3);
            Assert.Equal(Vector3.right * 37f, wind.mainVelocity);
        }

        [Fact]
        public void ARespawnPutsTheKnockedConesBack()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var cone = Object.FindObjectsOfType<StatefulGODescriptor>().OrderBy(c => c.transform.position.z).First();
            var place = cone.transform.position;
            cone.transform.position += new Vector3(1.5f, 0f, 2f);
            cone.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            cone.GetComponent<Rigidbody>().velocity = Vector3.forward;

            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            Engine.Run(2);

            Assert.Equal(place, cone.transform.position);
            Assert.Equal(Quaternion.identity, cone.transform.rotation);
            Assert.Equal(Vector3.zero, cone.GetComponent<Rigidbody>().velocity);
        }
    }
}
