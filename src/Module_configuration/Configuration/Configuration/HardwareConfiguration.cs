/*
 * Holds hardware parameters keyed by name and reads or writes them as a Param array under a
 * "hardware" XML root. Load picks a per-product file under the application data folder and returns
 * an empty configuration when that file is absent.
 */
using TellaDor.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    public class HardwareConfiguration : IHardwareConfiguration
    {
        private const string ROOT_XML_TAG = "hardware";


        private Dictionary<String, Param> _overrideValuesOfKeys;

        public HardwareConfiguration()
        {
            _overrideValuesOfKeys = new Dictionary<string, Param>();
        }

        /// <summary>
        /// Keeps the given dictionary itself, not a copy, so later changes made by the caller show
        /// through HardwareParameters.
        /// </summary>
        public HardwareConfiguration(Dictionary<string, Param> overrideValuesOfKeys)
        {
            _overrideValuesOfKeys = overrideValuesOfKeys;
        }

        public Dictionary<string, Param> HardwareParameters
        {
            get
            {
                return _overrideValuesOfKeys;
            }

            set
            {
                _overrideValuesOfKeys = value;
            }
        }


        public static HardwareConfiguration Load(String product, String country)
        {
            HardwareConfiguration ret;

            String path = UnityEngine.Application.dataPath + "/configuration/hardware/hardware_config_" + product + ".xml";

            if (File.Exists(path))
            {
                ret = new HardwareConfiguration(ParamUtils.LoadParamFile(path, ROOT_XML_TAG));
            }
            else
            {
                ret = new HardwareConfiguration(); //configuración vacía
            }

            return ret;
        }

        public static void Save(HardwareConfiguration hardwareConfiguration, String path)
        {

            FileStream fileStream = new FileStream(path, FileMode.Create);
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Param[]), new System.Xml.Serialization.XmlRootAttribute { ElementName = ROOT_XML_TAG });
            // Only the Param values are written; the dictionary keys are not stored separately, so
            // the key attribute inside each Param is what carries the name into the file.
            xmlSerializer.Serialize(fileStream, hardwareConfiguration.HardwareParameters.Select(obj => obj.Value).ToArray());
            fileStream.Flush();
            fileStream.Close();
        }
    }
}
