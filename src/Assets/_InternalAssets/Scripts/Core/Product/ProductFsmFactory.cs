/*
 * Creates the product's simulator and login FSM objects from Resources prefabs through the Zenject
 * container, so their components receive injections. Each getter instantiates once and returns the
 * cached object afterwards. The prefab name comes from the product model, falling back to a
 * configuration key when empty.
 */
namespace TellaDor
{
    using TellaDor.Configuration;
    using TellaDor.Log;
    using UnityEngine;
    using Zenject;

    public class ProductFsmFactory
    {
        private readonly string logTag = "ProductFsmFactory";
        private DiContainer container;
        private IConfiguration configuration;
        private GameObject simulatorFsm;
        private GameObject loginFsm;

        private IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();

        public ProductFsmFactory(DiContainer container, IConfiguration configuration)
        {
            this.container = container;
            this.configuration = configuration;
        }

        public GameObject CreateSimulatorFsm()
        {
            // Unity's null check also treats a destroyed GameObject as null, so a destroyed
            // simulator FSM is instantiated again on the next call.
            if (this.simulatorFsm == null)
            {
                var simuFsmPrefabResourceName = this.configuration.ProductModel.ProductSimulatorFsmPrefabName;
                this.logger.Log(this.logTag, "Instantiating Simulator FSM [" + simuFsmPrefabResourceName + "] for product [" + this.configuration.ProductModel.ProductKey + "]");

                // An empty or null product prefab name falls back to the
                // Configuration_DefaultInitialFSM value, which the container then loads by
                // resource name.
                if (string.IsNullOrEmpty(simuFsmPrefabResourceName))
                {
                    this.logger.LogWarning(this.logTag, "Simulator FSM doesn't exists. Using default from Configuration");
                    simuFsmPrefabResourceName = this.configuration.GetStrValue("Configuration_DefaultInitialFSM");
                }

                this.simulatorFsm = this.container.InstantiatePrefabResource(simuFsmPrefabResourceName);
            }

            return this.simulatorFsm;
        }

        public GameObject CreateLoginFsm()
        {
            // Same caching as the simulator FSM, kept in a separate field so both objects can
            // exist at once.
            if (this.loginFsm == null)
            {
                var loginFsmPrefabResourceName = this.configuration.ProductModel.ProductLoginFsmPrefabName;
                this.logger.Log(this.logTag, "Instantiating Simulator FSM [" + loginFsmPrefabResourceName + "] for product [" + this.configuration.ProductModel.ProductKey + "_" + this.configuration.Country + "]");

                if (string.IsNullOrEmpty(loginFsmPrefabResourceName))
                {
                    this.logger.LogWarning(this.logTag, "Login FSM doesn't exists. Using default from Configuration");
                    loginFsmPrefabResourceName = this.configuration.GetStrValue("Configuration_DefaultLoginFSM");
                }

                this.loginFsm = this.container.InstantiatePrefabResource(loginFsmPrefabResourceName);
            }

            return this.loginFsm;
        }
    }
}
