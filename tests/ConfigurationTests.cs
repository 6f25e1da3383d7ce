using System.Collections.Generic;
using System.IO;
using Host;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;
using Xunit;

namespace Program.Tests
{
    public class ConfigurationTests
    {
        /// <summary>
        /// The shipped configuration, copied to a temporary folder with a key added at each level.
        /// </summary>
        private static string ConfigurationWith(string application, string product, string simFleet)
        {
            var dataPath = Path.Combine(Path.GetTempPath(), "cfg-" + Path.GetRandomFileName());
            var source = Path.Combine(Player.FindRoot(), "src", "Assets", "configuration");
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dataPath, "configuration", Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            void AddParams(string file, string root, string xml)
            {
                var path = Path.Combine(dataPath, "configuration", file);
                File.WriteAllText(path, File.ReadAllText(path).Replace("</" + root + ">", xml + "</" + root + ">"));
            }

            AddParams("Application.xml", "Configuration", application);
            AddParams("products/SIMULATOR_ES.xml", "Product", product);
            File.WriteAllText(Path.Combine(dataPath, "configuration", "products", "SimFleetConfig.xml"),
                "<?xml version=\"1.0\"?><Configuration>" + simFleet + "</Configuration>");
            return dataPath;
        }

        [Fact]
        public void ValuesComeFromTheOverrideThenSimFleetThenTheProductThenTheDefaults()
        {
            Application.dataPath = ConfigurationWith(
                "<Param key=\"K1\" value=\"default\" /><Param key=\"K2\" value=\"default\" /><Param key=\"K3\" value=\"default\" /><Param key=\"K4\" value=\"default\" />" +
                "<Param key=\"Domain\" value=\"Z\"><value>X</value><value>Y</value></Param><Param key=\"InDomain\" value=\"Y\"><value>X</value><value>Y</value></Param>",
                "<Param key=\"K2\" value=\"product\" /><Param key=\"K3\" value=\"product\" /><Param key=\"K4\" value=\"product\" />",
                "<Param key=\"K3\" value=\"simfleet\" /><Param key=\"K4\" value=\"simfleet\" />");
            var container = new DiContainer();
            container.Bind<List<Param>>().WithId("overrideParams").FromInstance(new List<Param> { new Param("K4", "override") });

            var configuration = container.Instantiate<DefaultConfiguration>();

            Assert.Equal("default", configuration.GetStrValue("K1"));
            Assert.Equal("product", configuration.GetStrValue("K2"));
            Assert.Equal("simfleet", configuration.GetStrValue("K3"));
            Assert.Equal("override", configuration.GetStrValue("K4"));
            Assert.Equal("X", configuration.GetStrValue("Domain"));
            Assert.Equal("Y", configuration.GetStrValue("InDomain"));
            Assert.Equal(string.Empty, configuration.GetStrValue("NoSuchKey"));
            Assert.Equal(0, configuration.GetIntValue("NoSuchKey"));
        }

        [Fact]
        public void TheProductModelGivesTheExercisesAndTheirTemplates()
        {
            Application.dataPath = Path.Combine(Player.FindRoot(), "src", "Assets");

            var configuration = new DiContainer().Instantiate<DefaultConfiguration>();

            Assert.Equal("SIMULATOR", configuration.ProductModel.ProductKey);
            Assert.Equal("FreePractice", configuration.ProductExercises[0]);
            Assert.All(configuration.ProductExercises, exercise => Assert.True(configuration.ExerciseTemplatesDB.ContainsKey(exercise)));
            Assert.Equal("Testland", configuration.ExerciseTemplatesDB["FreePractice"].Scenery);
            Assert.Equal(new[] { "SUNNY", "RAINY" }, configuration.ProductWeathers);
        }
    }
}
