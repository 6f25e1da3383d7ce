using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace TellaDor.Configuration
{
    /// <summary>
    /// Product model read from configuration/products/&lt;product&gt;_&lt;country&gt;.xml (or, when the country has no
    /// file of its own, configuration/products/&lt;product&gt;.xml): a &lt;Product&gt; list of Param, one per property of
    /// IProductModel and named like it (AvailableExercises and ConfigurationParams list their items as &lt;value&gt;
    /// children). Flags are "true"/"false" or "1"/"0"; a missing parameter gives the type's default.
    /// </summary>
    public class ProductModelFromFile : IProductModel
    {
        public const string ROOT_XML_TAG = "Product";
        public const string PRODUCTS_FOLDER = "/configuration/products/";

        private readonly String _productKey;
        private readonly Dictionary<String, Param> _productParameters;

        public ProductModelFromFile(String productKey, Dictionary<String, Param> productParameters)
        {
            _productKey = productKey;
            _productParameters = productParameters ?? new Dictionary<String, Param>();
        }

        public static String GetProductFilePath(String product, String country)
        {
            String folder = Application.dataPath + PRODUCTS_FOLDER;
            String path = folder + product + "_" + country + ".xml";
            if (!File.Exists(path))
            {
                path = folder + product + ".xml";
            }
            return path;
        }

        public static IProductModel Load(String product, String country)
        {
            if (String.IsNullOrEmpty(product))
            {
                throw new ArgumentException("No product model configured (Configuration_ProductModel)");
            }

            String path = GetProductFilePath(product, country);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Product model file not found for product [" + product + "] and country [" + country + "]", path);
            }

            return new ProductModelFromFile(product, ParamUtils.LoadParamFile(path, ROOT_XML_TAG));
        }

        #region Parameter access

        private String GetStr(String key)
        {
            Param param;
            if (_productParameters.TryGetValue(key, out param))
            {
                return param.value;
            }
            return null;
        }

        private string[] GetStrArray(String key)
        {
            Param param;
            if (_productParameters.TryGetValue(key, out param))
            {
                if (param.values != null && param.values.Length > 0)
                {
                    return param.values;
                }
                if (!String.IsNullOrEmpty(param.value))
                {
                    return new string[] { param.value };
                }
            }
            return new string[0];
        }

        private bool GetBool(String key)
        {
            String value = GetStr(key);
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }
            value = value.Trim();
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        private int GetInt(String key)
        {
            int to;
            return int.TryParse(GetStr(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out to) ? to : 0;
        }

        private float GetFloat(String key)
        {
            float to;
            return float.TryParse(GetStr(key), NumberStyles.Float, CultureInfo.InvariantCulture, out to) ? to : 0f;
        }

        #endregion

        public String ProductKey
        {
            get
            {
                String key = GetStr("ProductKey");
                return String.IsNullOrEmpty(key) ? _productKey : key;
            }
        }

        public int ProductId { get { return GetInt("ProductId"); } }

        public bool IsPI { get { return GetBool("IsPI"); } }

        public Dictionary<String, Param> ProductParameters { get { return _productParameters; } }

        public string[] AvailableExercises { get { return GetStrArray("AvailableExercises"); } }

        public string[] ConfigurationParams { get { return GetStrArray("ConfigurationParams"); } }

        #region FSMs and resources

        public string ProductSimulatorFsmPrefabName { get { return GetStr("ProductSimulatorFsmPrefabName"); } }

        public string ProductLoginFsmPrefabName { get { return GetStr("ProductLoginFsmPrefabName"); } }

        public string ProductGUIManagerConfig { get { return GetStr("ProductGUIManagerConfig"); } }

        public string HudPositionConfiguration { get { return GetStr("HudPositionConfiguration"); } }

        public string HudPositionConfigurationVR { get { return GetStr("HudPositionConfigurationVR"); } }

        public string ScreenConfigurations { get { return GetStr("ScreenConfigurations"); } }

        public string ScreenConfigurationsVR { get { return GetStr("ScreenConfigurationsVR"); } }

        public string ProductLogoFileName { get { return GetStr("ProductLogoFileName"); } }

        public string ProductStatisticsFilter { get { return GetStr("ProductStatisticsFilter"); } }

        public string Audiobank { get { return GetStr("Audiobank"); } }

        public string ProductSocratesURL { get { return GetStr("ProductSocratesURL"); } }

        #endregion

        #region Instructor vehicle

        public string ProductInstructorVehicle { get { return GetStr("ProductInstructorVehicle"); } }

        public string ProductInstVehicleTransmission { get { return GetStr("ProductInstVehicleTransmission"); } }

        public string ProductInstVehicleBillboard { get { return GetStr("ProductInstVehicleBillboard"); } }

        #endregion

        /// <summary>
        /// A new instructor of the class named by InstructorProfileType (a full type name implementing IInstructor);
        /// BaseInstructor when the parameter is missing or names no such class.
        /// </summary>
        public IInstructor InstructorProfileType
        {
            get
            {
                String typeName = GetStr("InstructorProfileType");
                Type type = String.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName.Trim());
                if (type != null && typeof(IInstructor).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    return (IInstructor)Activator.CreateInstance(type);
                }
                return new BaseInstructor();
            }
        }

        #region Features

        public bool ProductHasTirednessLevel { get { return GetBool("ProductHasTirednessLevel"); } }

        public bool ProductHasBreathalyzerLevel { get { return GetBool("ProductHasBreathalyzerLevel"); } }

        public bool ProductHasWindPanel { get { return GetBool("ProductHasWindPanel"); } }

        public bool ProductHasObserverPanel { get { return GetBool("ProductHasObserverPanel"); } }

        public bool ProductHasLateralAdherence { get { return GetBool("ProductHasLateralAdherence"); } }

        public bool ProductEnvironmentModifiers { get { return GetBool("ProductEnvironmentModifiers"); } }

        public bool ProductEnableEntitiesCrossing { get { return GetBool("ProductEnableEntitiesCrossing"); } }

        public bool ProductInfractionsNotification { get { return GetBool("ProductInfractionsNotification"); } }

        public bool OYDEnabled { get { return GetBool("OYDEnabled"); } }

        public float ProductResultsTime { get { return GetFloat("ProductResultsTime"); } }

        public float LocutionRate { get { return GetFloat("LocutionRate"); } }

        public int ForkliftWheelMode { get { return GetInt("ForkliftWheelMode"); } }

        public int CPFDigits { get { return GetInt("CPFDigits"); } }

        #endregion
    }
}
