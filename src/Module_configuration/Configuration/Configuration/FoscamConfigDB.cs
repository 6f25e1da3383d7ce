/*
 * Holds a list of Foscam configuration parameters that is read from and written to XML, plus a
 * lookup keyed by each parameter's lowercased, trimmed key that is built only when needed. The
 * list is the stored state. The dictionary is a cache: AddParameter and RemoveParameter discard
 * it, and GetParamByID or the Parameters setter rebuild it. LoadConfigFile and SaveConfigFile pass
 * the whole object through XmlSerializer via the Parameters property, so that setter is where a
 * loaded file gets indexed.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    [System.Serializable()]
    [XmlRoot("FoscamConfigDB")]
    public class FoscamConfigDB
    {
        public FoscamConfigDB()
        {
            _parameters = new List<FoscamConfigParam>();
        }

        #region Properties
        List<FoscamConfigParam> _parameters;
        /// <summary>
        /// Cache over _parameters, where null means stale. Two parameters whose keys match after
        /// lowercasing and trimming make Dictionary.Add throw ArgumentException.
        /// </summary>
        Dictionary<string, FoscamConfigParam> _parametersDictionary;
        #endregion

        #region Methods
        public FoscamConfigParam GetParamByID(string id)
        {
            if (_parametersDictionary == null)
            {
                _parametersDictionary = new Dictionary<string, FoscamConfigParam>();
                foreach (var param in _parameters)
                {
                    _parametersDictionary.Add(param.key.ToLower().Trim(), param);
                }
            }
            // The id is lowercased to match the stored keys, so "Port" and "PORT" both find a
            // parameter keyed "port". A missing key gives null.
            if (_parametersDictionary.ContainsKey(id.ToLower()))
            {
                return _parametersDictionary[id.ToLower()];
            }

            return null;
        }
        #endregion

        #region Serialization
        [UnityEngine.SerializeField]
        [XmlArrayItem()]
        public FoscamConfigParam[] Parameters
        {
            get { return _parameters.ToArray(); }
            set
            {
                _parameters = new List<FoscamConfigParam>(value);
                if (_parametersDictionary == null)
                {
                    _parametersDictionary = new Dictionary<string, FoscamConfigParam>();
                }
                _parametersDictionary.Clear();
                foreach (var param in _parameters)
                {
                    _parametersDictionary.Add(param.key.ToLower().Trim(), param);
                }
            }
        }

        public void AddParameter(FoscamConfigParam p)
        {
            _parameters.Add(p);
            // Invalidates the cache instead of updating it; the next GetParamByID rebuilds it from
            // the whole list.
            _parametersDictionary = null;
        }

        public void RemoveParameter(FoscamConfigParam p)
        {
            _parameters.Remove(p);
            _parametersDictionary = null;
        }


        public static FoscamConfigDB LoadConfigFile(string configFilePath)
        {
            if (!File.Exists(configFilePath))
            {
                // A missing file gives null rather than an empty database, so callers must check
                // the result.
                return null;
            }
            FileStream fileStream = new FileStream(configFilePath, FileMode.Open);
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(FoscamConfigDB));
            FoscamConfigDB con = (FoscamConfigDB)xmlSerializer.Deserialize(fileStream);
            fileStream.Close();
            return con;
        }

        public static void SaveConfigFile(FoscamConfigDB db, string configFilePath)
        {
            FileStream fileStream = new FileStream(configFilePath, FileMode.Create);
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(FoscamConfigDB));
            xmlSerializer.Serialize(fileStream, db);
            fileStream.Flush();
            fileStream.Close();
        }
        #endregion


    }
}
