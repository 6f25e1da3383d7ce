using System.Collections.Generic;
using System.Linq;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using VehicleDynamics;
using Rewired;
using Obi;
using TellaDor.Services.DeformableTerrains;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Engine = UnityEngine.StandIn.Engine;
using static Program.Tests.Keys;

namespace Program.Tests
{
    public class WorldTests
    {
        [Fact]
        public void TheExercisesWeatherAndDaytimeAndTheirChangesReachTheSkyTheFogTheGroundsAndTheWind()
        {
            var player = BehindTheChecks.LoadExercise("QuarryPractice");
            var environment = player.Container.Resolve<IEnvironmentService>();
            var sky = EnviroSky.instance;
            var asphalt = Object.FindObjectOfType<ExtendedGroundMaterialManager>().GetExtendedGroundMaterial("Asphalt");
            var wind = Object.FindObjectOfType<DragForceManager>();
            Assert.Equal(19, sky.GameTime.Hours);
            Assert.Equal("Cloudy", sky.Weather.currentActiveWeatherPreset.name);
            Assert.Equal(0.0003f, sky.Weather.currentActiveWeatherPreset.fogDensity, 6);
            Assert.Equal(1f, asphalt.CurrentGrip, 3);
            Assert.Equal(Vector3.forward * 10f, wind.mainVelocity);

            environment.SetModifier(EnvironmentParams.TWeather.RAINY);
            environment.SetModifier(EnvironmentParams.TModifier.FOG, true);
            environment.NextDaytime();
            environment.SetWindIntensity(EnvironmentParams.TIntensity.HIGH);

            Assert.Equal("Light Rain", sky.Weather.currentActiveWeatherPreset.name);
            Assert.Equal(0.0006f + 0.004f, sky.Weather.currentActiveWeatherPreset.fogDensity, 6);
            Assert.Equal(23, sky.GameTime.Hours);
            Assert.Equal(0.85f, asphalt.CurrentGrip, 3);
            Assert.Equal(Vector3.forward * 37f, wind.mainVelocity);
        }

        [Fact]
        public void TheVegetationRendersForTheCamerasAndMirrorsAndIsCoveredBySnowWhileItSnows()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var environment = player.Container.Resolve<IEnvironmentService>();
            var vegetation = Object.FindObjectOfType<AwesomeTechnologies.VegetationSystem.VegetationSystemPro>();
            var cameras = player.Container.Resolve<IAWSCameraService>().MainLogicCamera.EnvironmentCameras
                .Concat(player.Container.Resolve<IRearviewService>().GetRearviewCameras());
            Assert.All(cameras, c => Assert.Contains(c, vegetation.VegetationStudioCameraList));
            Assert.Equal(150f, vegetation.VegetationSettings.PlantDistance);
            Assert.Equal(0f, vegetation.EnvironmentSettings.SnowAmount);

            environment.SetModifier(EnvironmentParams.TWeather.SNOW);
            Assert.Equal(0.3f, vegetation.EnvironmentSettings.SnowAmount);
            environment.SetIntensity(EnvironmentParams.TIntensity.HIGH);
            Assert.Equal(1f, vegetation.EnvironmentSettings.SnowAmount);
            environment.SetModifier(EnvironmentParams.TWeather.RAINY);
            Assert.Equal(0f, vegetation.EnvironmentSettings.SnowAmount);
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
    
        [Fact]
        public void TheMinimapShowsTheVehicleWhereItIsAndThePointsOfInterest()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            BehindTheChecks.RunTo(player, Host.SimulatorFsm.Exercise);
            Engine.Run(2);
            var map = Object.FindObjectOfType<HDES_IG_MinimapPanel>().RootPanel.transform;
            Assert.NotNull(map.GetComponentInParent<HSCR_Empty>());
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            Engine.Run(10);

            var icons = map.GetComponentsInChildren<Image>().Select(i => i.GetComponent<RectTransform>()).ToList();
            Assert.Equal(2, icons.Count);
            Assert.Contains(icons, i => (i.anchoredPosition - new Vector2(20f, 20f)).magnitude < 0.1f);
            var truck = player.Container.Resolve<IVehicleService>().MainVehicle.Transform;
            var where = new Vector2(truck.position.x, truck.position.z) / 5f;
            Assert.True((where - new Vector2(40f, 10f)).magnitude < 1f);
            var vehicle = icons.Single(i => (i.anchoredPosition - where).magnitude < 0.1f);
            Assert.Equal(360f - truck.eulerAngles.y, vehicle.eulerAngles.z, 1);
        }
    
        [Fact]
        public void TheSceneryComesFromItsBundleWithThePropsItNeedsAndTheyAreUnloadedWithTheExercise()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var bundles = player.Container.Resolve<IBundleService>();
            Assert.Equal(new[] { "props", "testland" }, bundles.GetLoadedAssetBundlesName().OrderBy(b => b));
            Object cone = null;
            bundles.LoadAsset("assets/props/coneagx_pf.prefab", asset => cone = asset);
            Assert.NotNull(((GameObject)cone).GetComponent<TellaDor.Cargo.ConeDescriptor>());

            BehindTheChecks.RunTo(player, Host.SimulatorFsm.Exercise);
            ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI").SetButtonValue("EscapePressed", true);
            BehindTheChecks.RunTo(player, Host.SimulatorFsm.Results, 600);

            Assert.Empty(bundles.GetLoadedAssetBundlesName());
        }
    
        [Fact]
        public void TheQuarrysSandPileIsDugAndTheSandThatFallsOnItBecomesPileAgain()
        {
            var player = BehindTheChecks.LoadExercise("QuarryPractice");
            var service = player.Container.Resolve<IDeformableMeshesOperationsService>();
            var pile = Object.FindObjectOfType<DeformableTerrain>();
            var emitter = Object.FindObjectOfType<ObiEmitter>();
            int[] modified = null;
            service.TileModifiedTerrain += (sender, e) => modified = e.VertexesCompressed;
            Assert.True(pile.IsInitialized);
            float top = pile.GetHeight(16, 16, false);

            int particles = pile.Cut(16, 16, top - 1.5f, false);
            Engine.Run(2);

            Assert.True(particles > 0);
            Assert.Equal(particles, emitter.ActiveParticles);
            Assert.Contains((16 * 33 + 16) * 10 * 1000 + Mathf.FloorToInt(pile.GetHeight(16, 16) * 1000), modified);
            Assert.True(Engine.RunUntil(() => emitter.ActiveParticles == 0, 60));
            Engine.Run(30);
            Assert.True(pile.GetTargetHeight(16, 16, false) > top - 1.4f);
            Assert.True(pile.GetHeight(16, 16, false) > top - 1.45f);
        }
    
        [Fact]
        public void TheExcavatorsShovelDigsTheQuarrysSandPileAsItsBoomLiftsItThroughThePileAndHoldsTheSandWithItsDust()
        {
            var player = BehindTheChecks.LoadExercise("QuarryExcavatorPractice");
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(4);
            var pile = Object.FindObjectOfType<DeformableTerrain>();
            var emitter = Object.FindObjectOfType<ObiEmitter>();
            int[] modified = null;
            player.Container.Resolve<IDeformableMeshesOperationsService>().TileModifiedTerrain += (sender, e) => modified = e.VertexesCompressed;
            float top = pile.GetHeight(16, 13, false);
            // The sticks blocked to start the engine, then free; the shovel starts low in the pile.
            Tap(KeyCode.K);
            Tap(KeyCode.KeypadPeriod);
            Hold(KeyCode.Return, 3);
            Tap(KeyCode.KeypadPeriod);
            Assert.Equal(0, emitter.ActiveParticles);

            Hold(KeyCode.Keypad2, 64);

            Assert.True(emitter.ActiveParticles > 0);
            Assert.True(pile.GetHeight(16, 13, false) < top - 1f);
            Assert.NotEmpty(modified);
            // The sand that the cut frees rides up on the shovel's floor: its load, with the digging dust.
            var load = Object.FindObjectOfType<VehicleCargoContainer>();
            var dust = Object.FindObjectsOfType<MiningParticleDescriptor>().ToDictionary(d => d.ParticleEmmiterType, d => d.ParticleEmmiter);
            Assert.True(load.GetCargo() > 5000f);
            Assert.True(dust[TMiningParticleSystem.DIGGER].isPlaying);

            // Swung off the pile, the arm pulled in turns the shovel over: the sand falls out, with the throwing dust.
            Hold(KeyCode.Keypad6, 100);
            Hold(KeyCode.Keypad9, 80);
            Assert.True(Engine.RunUntil(() => load.GetCargo() == 0f, 120));
            Assert.True(dust[TMiningParticleSystem.THROWER].isPlaying);
        }

        [Fact]
        public void TheHaulerTipsItsLoadIntoTheCrusherAsItsBodyRisesAndTheBusShowsTheTons()
        {
            var player = BehindTheChecks.LoadExercise("QuarryHaulTruckPractice");
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(3);
            var bus = player.Container.Resolve<IDataBusService>();
            var body = Object.FindObjectOfType<VehicleCargoContainer>();
            Tap(KeyCode.N);
            Tap(KeyCode.Space);
            Tap(KeyCode.K);
            Hold(KeyCode.Return, 3);
            body.SetCargo(body.MaxCargo);
            Assert.Equal(100000f, body.GetCargo());

            Hold(KeyCode.KeypadPlus, 180);

            float tons = (100000f - body.GetCargo()) / 1000f;
            Assert.True(tons > 1f);
            // The bus has the tons of the frame before: the body tips at most 2 t a frame.
            Assert.InRange(bus.Read<float>(DataBusKey.MaterialUnloadedOnCrusher), tons - 2f, tons);
            Assert.Equal(0f, bus.Read<float>(DataBusKey.SandUnloadedOnGround));
            Assert.Equal(0f, bus.Read<float>(DataBusKey.RocksUnloadedOnGround));
        }

        [Fact]
        public void TheExercisesParametersFollowTheHaulersLoadAndTheWindWhileItRuns()
        {
            var player = BehindTheChecks.LoadExercise("QuarryHaulTruckPractice");
            var parameters = player.Container.Resolve<IContextService>().ModifiedExerciseParameteres;
            Assert.Equal("0.00", parameters["WEIGHT_CHARGE"]);
            Assert.Equal("NORTH", parameters["WIND_DIRECTION"]);

            // The trainee chooses the hauler's load with its load keys: half.
            Tap(KeyCode.RightParen);
            player.Container.Resolve<IEnvironmentService>().SetWindDirection(EnvironmentParams.TDirection.EAST);

            Assert.Equal("0.50", parameters["WEIGHT_CHARGE"]);
            Assert.Equal("EAST", parameters["WIND_DIRECTION"]);
        }

        [Fact]
        public void InTheMinesLoadingZoneTheHornSendsTheLoadedDumperAwayAlongItsLaneAndTheNextOneComes()
        {
            var player = LoadMine();
            var cargo = (SceneryCargoManager)player.Container.Resolve<IDeformableMeshesOperationsService>().GetCargoManager();
            Assert.Equal(3, GameObject.Find("CargoDumpers").transform.childCount);
            Assert.Empty(Object.FindObjectsOfType<SMKTrafficAI>());

            // The loader drives into the loading zone: the first dumper of the pool waits at the loading place.
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            Engine.Run(150);
            var dumper = Object.FindObjectsOfType<SMKTrafficAI>().Single();
            Assert.Equal(Host.WorldScene.MineLoadingPlace, dumper.transform.position);
            dumper.GetComponentInChildren<UnloadZoneContainer>().AddCargo(30000f, CargoType.SAND);
            Assert.Equal(30f, cargo.SandUnloadedOnDumper);

            Tap(KeyCode.H);
            Engine.Run(60);
            Assert.True(dumper.transform.position.z > Host.WorldScene.MineLoadingPlace.z + 1f);
            Assert.True(Engine.RunUntil(() => !dumper.gameObject.activeSelf, 1200));
            Engine.Run(30);

            Assert.Equal(new Vector3(5000f, 5000f, 5000f), dumper.transform.position);
            var next = Object.FindObjectsOfType<SMKTrafficAI>().Single();
            Assert.NotSame(dumper, next);
            Assert.Equal(Host.WorldScene.MineLoadingPlace, next.transform.position);
        }

        [Fact]
        public void TheHornDoesNotSendTheDumperAwayWhileTheLoaderStandsInItsSecurityZone()
        {
            var player = LoadMine();
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            Engine.Run(150);
            var dumper = Object.FindObjectsOfType<SMKTrafficAI>().Single();
            var loader = Object.FindObjectsOfType<Rigidbody>().Single(body => body.CompareTag("Player")).transform;
            var outside = loader.position;

            // Beside the dumper: in the security zone and still in the loading zone.
            loader.position = outside + Vector3.right * 6f;
            Engine.Run(2);
            Tap(KeyCode.H);
            Engine.Run(60);
            Assert.Equal(Host.WorldScene.MineLoadingPlace, dumper.transform.position);

            loader.position = outside;
            Engine.Run(2);
            Tap(KeyCode.H);
            Engine.Run(60);
            Assert.True(dumper.transform.position.z > Host.WorldScene.MineLoadingPlace.z + 1f);
        }

        [Fact]
        public void TheRollersDrumFlattensTheMinesTilesItRollsOverWhileItsWheelsDrive()
        {
            var player = LoadMine("MineSteamrollerPractice");
            var tiles = Object.FindObjectOfType<DeformableMeshZone>().ArrayMesh;
            var drum = Object.FindObjectOfType<VehicleSteamroller>().transform;
            var start = tiles.Select(tile => tile.vertices.Select(v => v.y).ToArray()).ToArray();
            // The first tile's rows (along x, 0.5 m apart) that the 2.1 m wide drum rolls over as the roller drives straight on.
            var path = Enumerable.Range(0, 20).Where(row => Mathf.Abs(tiles[0].transform.position.x + row * 0.5f - drum.position.x) < 1.05f).ToArray();
            Assert.Equal(new[] { 4, 5, 6, 7, 8 }, path);

            Tap(KeyCode.K);
            Hold(KeyCode.Return, 3);
            Tap(KeyCode.G);
            Input.SetKey(KeyCode.W, true);
            Assert.True(Engine.RunUntil(() => drum.position.z > 12f, 600));
            Input.SetKey(KeyCode.W, false);
            float driven = drum.position.z - 0.75f;
            Input.SetKey(KeyCode.S, true);
            Engine.Run(60);
            Tap(KeyCode.N);
            Input.SetKey(KeyCode.S, false);
            Engine.Run(10);

            // Standing on the tile with its wheels not driving, the roller changes nothing.
            var rolled = tiles.Select(tile => tile.vertices.Select(v => v.y).ToArray()).ToArray();
            Engine.Run(60);
            Assert.Equal(rolled, tiles.Select(tile => tile.vertices.Select(v => v.y).ToArray()).ToArray());

            // The bumps it rolled over (0.2 m and 0.3 m by turns) are flattened, the tops lowered; the rest stays.
            var under = path.SelectMany(row => Enumerable.Range(0, 20).Where(col => tiles[0].transform.position.z + col * 0.5f < driven).Select(col => row * 20 + col)).ToArray();
            Assert.True(Spread(under.Select(v => rolled[0][v])) < Spread(under.Select(v => start[0][v])) / 4f);
            Assert.True(under.Select(v => rolled[0][v]).Max() < under.Select(v => start[0][v]).Max() - 0.04f);
            for (int tile = 0; tile < 4; tile++)
            {
                for (int v = 0; v < 400; v++)
                {
                    if (tile > 1 || !path.Contains(v / 20))
                    {
                        Assert.Equal(start[tile][v], rolled[tile][v]);
                    }
                }
            }
        }

        [Fact]
        public void TheLoadersBucketDigsASmallLoadFromTheMinesSandPileKeepsItFacingAnyWayAndTipsItIntoAnUnloadZoneWithItsDust()
        {
            var player = LoadMine();
            var cargo = player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<ICargo>();
            var sand = Object.FindObjectOfType<SandContainer>();
            var pile = Object.FindObjectsOfType<DeformableMeshZone>().Single(z => z.name == "LoaderSandPile").ArrayMesh[0];
            var dust = Object.FindObjectsOfType<MiningParticleDescriptor>().ToDictionary(d => d.ParticleEmmiterType, d => d.ParticleEmmiter);
            TurnTheKey();

            // The boom lowered a little into the pile, the bucket curled up through it: it digs a small load (under a tenth of
            // its 5.5 t), with the digging dust, and holds it as it rises.
            Hold(KeyCode.Keypad8, 69);
            Hold(KeyCode.Keypad1, 50);
            Assert.True(dust[TMiningParticleSystem.DIGGER].isPlaying);
            Hold(KeyCode.Keypad2, 60);
            float dug = sand.GetCargo();
            Assert.InRange(dug, 300f, 550f);
            Assert.True(pile.vertices.Min(v => v.y) < 1f);
            Assert.Equal(dug / 5500f, cargo.FillLevel(), 3);

            // Turned to face south-south-east, with its bucket over the sand unload zone, it keeps its load; the bucket
            // tipped lets it all fall there, with the throwing dust.
            var loader = Object.FindObjectsOfType<Rigidbody>().Single(body => body.CompareTag("Player")).transform;
            loader.rotation = Quaternion.Euler(0f, 150f, 0f);
            loader.position += new Vector3(-30f, 0f, 40f) - Vector3.Scale(sand.transform.position, new Vector3(1f, 0f, 1f));
            Engine.Run(30);
            Assert.Equal(dug, sand.GetCargo());
            Hold(KeyCode.Keypad3, 80);
            Assert.True(Engine.RunUntil(() => sand.GetCargo() == 0f, 60));
            Assert.True(dust[TMiningParticleSystem.THROWER].isPlaying);
            Assert.Equal(dug / 1000f, ((SceneryCargoManager)player.Container.Resolve<IDeformableMeshesOperationsService>().GetCargoManager()).SandUnloadedOnGround, 3);
        }

        [Fact]
        public void TheExcavatorsShovelDigsTheMinesSandPileAndTipsItIntoTheDumperThatCarriesItAway()
        {
            // The exercise starts at the third spawn point, in the loading zone: a dumper waits at the loading place.
            var player = LoadMine("MinePractice", ("VEHICLE_TYPE", "HITACHI_EX5500"), ("SPAWN_POINT", "3"));
            var cargo = player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<ICargo>();
            var sand = Object.FindObjectOfType<SandContainer>();
            var pile = Object.FindObjectsOfType<DeformableMeshZone>().Single(z => z.name == "ExcavatorSandPile").ArrayMesh;
            var dumper = Object.FindObjectsOfType<SMKTrafficAI>().Single();
            var dust = Object.FindObjectsOfType<MiningParticleDescriptor>().ToDictionary(d => d.ParticleEmmiterType, d => d.ParticleEmmiter);
            Assert.Equal(Host.WorldScene.MineLoadingPlace, dumper.transform.position);
            Tap(KeyCode.K);
            Tap(KeyCode.KeypadPeriod);
            Hold(KeyCode.Return, 3);
            Tap(KeyCode.KeypadPeriod);

            // The boom lowered and the arm crowded out through the pile, the shovel digs, with its dust; the boom lowered more
            // lifts it out, and its load shows in it.
            Hold(KeyCode.Keypad2, 40);
            Hold(KeyCode.Keypad7, 80);
            Assert.True(dust[TMiningParticleSystem.DIGGER].isPlaying);
            Hold(KeyCode.Keypad2, 20);
            float dug = sand.GetCargo();
            Assert.True(dug > 1000f);
            Assert.True(pile.SelectMany(tile => tile.vertices).Min(v => v.y) < 2f);
            Assert.Equal(dug / 50000f, cargo.FillLevel(), 3);
            var shown = player.Container.Resolve<IVehicleService>().MainVehicle.Model3D.transform.Find("SandLoad").GetComponent<Animator>();
            Assert.True(shown.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.1f);

            // Swung over the dumper, the arm pulled in tips the shovel: the sand falls into the dumper's body, with the throwing
            // dust, and the dumper leaves with it.
            Hold(KeyCode.Keypad6, 120);
            Hold(KeyCode.Keypad9, 100);
            Assert.True(Engine.RunUntil(() => sand.GetCargo() == 0f, 120));
            Assert.True(dust[TMiningParticleSystem.THROWER].isPlaying);
            Assert.Equal(dug / 1000f, ((SceneryCargoManager)player.Container.Resolve<IDeformableMeshesOperationsService>().GetCargoManager()).SandUnloadedOnDumper, 3);
            Tap(KeyCode.H);
            Engine.Run(60);
            Assert.True(dumper.transform.position.z > Host.WorldScene.MineLoadingPlace.z + 1f);
            Assert.Equal(dug, dumper.GetComponentInChildren<UnloadZoneContainer>().GetCargo(), 1);
        }

        private static float Spread(IEnumerable<float> heights)
        {
            return heights.Max() - heights.Min();
        }

        /// <summary>The mine's exercise, chosen in the menu with the parameters given, in a start with the shipped configuration.</summary>
        private static Host.Player LoadMine(string exercise = "MinePractice", params (string key, string value)[] parameters)
        {
            return BehindTheChecks.LoadExerciseWith(exercise, parameters);
        }

        [Fact]
        public void TheHaulersLoadShowsInItsBodyAndLightsAndItsDustRisesAsItLoadsTipsAndDrives()
        {
            var player = BehindTheChecks.LoadExercise("QuarryHaulTruckPractice");
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(3);
            var environment = player.Container.Resolve<IEnvironmentService>();
            var body = Object.FindObjectOfType<VehicleCargoContainer>();
            var model = player.Container.Resolve<IVehicleService>().MainVehicle.Model3D.transform;
            var dust = Object.FindObjectsOfType<MiningParticleDescriptor>().ToDictionary(d => d.ParticleEmmiterType, d => d.ParticleEmmiter);
            var lights = new[] { "LoadGreenLight", "LoadYellowLight", "LoadRedLight" }.Select(l => model.Find(l).gameObject).ToArray();
            var loads = new[] { "NoLoad", "HalfLoad", "FullLoad" }.Select(l => model.Find(l).gameObject).ToArray();
            Tap(KeyCode.N);
            Tap(KeyCode.Space);
            Tap(KeyCode.K);
            Hold(KeyCode.Return, 3);
            Assert.Equal(new[] { false, false, false }, lights.Select(l => l.activeSelf));

            body.SetCargo(50000f);
            Engine.Run(30);
            Assert.True(dust[TMiningParticleSystem.DIGGER].isPlaying);
            Assert.False(dust[TMiningParticleSystem.THROWER].isPlaying);
            Assert.Equal(new[] { true, false, false }, lights.Select(l => l.activeSelf));
            Assert.Equal(new[] { false, true, false }, loads.Select(l => l.activeSelf));
            Assert.Equal(0.5f, model.Find("SandLoad").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
            body.SetCargo(90000f);
            Engine.Run(120);
            Assert.False(dust[TMiningParticleSystem.DIGGER].isPlaying);
            Assert.Equal(new[] { false, true, false }, lights.Select(l => l.activeSelf));
            Assert.Equal(10f, dust[TMiningParticleSystem.THROWER].emissionRate);
            environment.SetModifier(EnvironmentParams.TWeather.RAINY);
            Assert.Equal(3f, dust[TMiningParticleSystem.THROWER].emissionRate);

            Input.SetKey(KeyCode.KeypadPlus, true);
            Assert.True(Engine.RunUntil(() => body.GetCargo() < 90000f, 300));
            Engine.Run(2);
            Input.SetKey(KeyCode.KeypadPlus, false);
            Assert.True(dust[TMiningParticleSystem.THROWER].isPlaying);
            Assert.False(dust[TMiningParticleSystem.MOVEMENT].isPlaying);

            Hold(KeyCode.KeypadMinus, 200);
            Tap(KeyCode.Space);
            Tap(KeyCode.G);
            Input.SetKey(KeyCode.W, true);
            Assert.True(Engine.RunUntil(() => dust[TMiningParticleSystem.MOVEMENT].isPlaying, 600));
            Input.SetKey(KeyCode.W, false);
            Assert.True(player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IVehicleRigidbody>().SpeedInKilometersPerHour() > 5f);
        }

        [Fact]
        public void TheDozersDustRisesWhileItsTracksDriveIt()
        {
            var player = BehindTheChecks.LoadExercise("DozerPractice");
            var body = player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IVehicleRigidbody>();
            var dust = Object.FindObjectsOfType<MiningParticleDescriptor>().ToDictionary(d => d.ParticleEmmiterType, d => d.ParticleEmmiter);
            Tap(KeyCode.K);
            Hold(KeyCode.Return, 120);
            Assert.False(dust[TMiningParticleSystem.MOVEMENT].isPlaying);

            // Its tracks raise the dust once it goes faster than 5 km/h, and stopping them lays it.
            Input.SetKey(KeyCode.W, true);
            Assert.True(Engine.RunUntil(() => body.SpeedInKilometersPerHour() > 5f, 300));
            Engine.Run(2);
            Assert.True(dust[TMiningParticleSystem.MOVEMENT].isPlaying);
            Input.SetKey(KeyCode.W, false);
            Assert.True(Engine.RunUntil(() => !dust[TMiningParticleSystem.MOVEMENT].isPlaying, 100));
            Assert.False(dust[TMiningParticleSystem.PUSHER].isPlaying);
        }

        [Fact]
        public void TheSnowSurfacesLightIsOnOnlyByASunnyDay()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var environment = player.Container.Resolve<IEnvironmentService>();
            var light = GameObject.Find("TestlandSnowLight").GetComponent<Light>();
            environment.SetModifier(EnvironmentParams.TDaytime.DAY);
            environment.SetModifier(EnvironmentParams.TWeather.SUNNY);
            Assert.True(light.enabled);

            environment.SetModifier(EnvironmentParams.TWeather.RAINY);
            Assert.False(light.enabled);
            environment.SetModifier(EnvironmentParams.TWeather.SUNNY);
            environment.SetModifier(EnvironmentParams.TDaytime.NIGHT);
            Assert.False(light.enabled);
        }

        [Fact]
        public void TheSandPilesColliderIsAwayWhileTheVehicleIsInTheHoleIntoIt()
        {
            var player = BehindTheChecks.LoadExercise("QuarryPractice");
            var spawner = player.Container.Resolve<IVehicleSpawnerService>();
            var pile = Object.FindObjectOfType<DeformableTerrain>().GetComponent<TerrainCollider>();
            Assert.True(pile.enabled);

            spawner.RequestSpawnAt(new Vector3(16f, 0f, 35f), Quaternion.Euler(0f, 180f, 0f));
            Engine.Run(3);
            Assert.False(pile.enabled);

            spawner.RequestSpawnAt(1);
            Engine.Run(3);
            Assert.True(pile.enabled);
        }

        [Fact]
        public void TheQuarrysZonesCountTheMaterialUnloadedInThemAndTheSandZonesLightsShowItsFill()
        {
            var player = BehindTheChecks.LoadExercise("QuarryPractice");
            var cargo = (SceneryCargoManager)player.Container.Resolve<IDeformableMeshesOperationsService>().GetCargoManager();
            var zones = Object.FindObjectsOfType<UnloadZoneContainer>();
            var sand = zones.Single(z => z._unloadZone == UnloadZone.Sand);
            var lights = new[] { "GreenLight", "YellowLight", "RedLight" }.Select(l => sand.transform.Find(l).gameObject).ToArray();

            // A machine tips its load in the zones, as its bucket or body does (UnloadZoneContainer.AddCargo, kg).
            sand.AddCargo(5000f, CargoType.SAND);
            zones.Single(z => z._unloadZone == UnloadZone.Crusher).AddCargo(3000f, CargoType.ROCK);
            zones.Single(z => z._unloadZone == UnloadZone.Rocks).AddCargo(2000f, CargoType.SAND);

            Assert.Equal(5f, cargo.SandUnloadedOnGround);
            Assert.Equal(3f, cargo.MaterialUnloadedOnCrusher);
            Assert.Equal(0f, cargo.RocksUnloadedOnGround);
            Assert.Equal(new[] { true, false, false }, lights.Select(l => l.activeSelf));

            sand.AddCargo(10000f, CargoType.SAND);
            Assert.Equal(15f, cargo.SandUnloadedOnGround);
            Assert.Equal(new[] { false, true, false }, lights.Select(l => l.activeSelf));
        }
    }
}
