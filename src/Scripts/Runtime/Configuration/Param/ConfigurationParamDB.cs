/*
 * Holds configuration parameters in a list for serialization and in a dictionary for lookup by
 * key, and the two must stay in step. XmlSerializer reads and writes the list through the
 * Parameters property, whose setter rebuilds the dictionary. Loading reads plain XML in the editor
 * and decrypted text elsewhere. Saving writes plain XML, then encrypts the file in place when not
 * in the editor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Configuration {
	[Serializable]
	[XmlRootAttribute("ConfigurationParamDB")]
	public class ConfigurationParamDB {

		/// <summary>
		/// Keeps insertion order and is what Parameters serializes; the dictionary below indexes
		/// the same objects by key.
		/// </summary>
		List<ConfigurationParam> _parameters;

		Dictionary<string, ConfigurationParam> _parametersDictionary;

		public ConfigurationParamDB() {
			_parameters = new List<ConfigurationParam>();
			_parametersDictionary = new Dictionary<string, ConfigurationParam>();
		}

		public ConfigurationParam GetParamByID(string id) {
			// An unknown id returns null.
			if(_parametersDictionary.ContainsKey(id))
				return _parametersDictionary[id];
			else
				return null;
		}
		public ConfigurationParam GetClonedParamByID(string id) {
			if(_parametersDictionary.ContainsKey(id)) {
				// The copy takes only key, value, Title, Description and ClonedValues; any other
				// state of the stored parameter is not copied.
				ConfigurationParam param = new ConfigurationParam(_parametersDictionary[id].key, _parametersDictionary[id].value,
																  _parametersDictionary[id].Title, _parametersDictionary[id].Description);
				param.Values = _parametersDictionary[id].ClonedValues;
				//I HAD TO DO THIS HERE TO DO NOT PROPAGATE CODING ON CLASS CONFIGURATIONPARAM
				return param;
			}
			return null;
		}

		[SerializeField]
		[XmlArrayItem]
		public ConfigurationParam[] Parameters {
			// Returns a new array each time, so changing the array itself does not alter the DB,
			// though the parameter objects are shared.
			get { return _parameters.ToArray(); }
			set {
				// This setter is how deserialization fills the DB. A null array throws, and two
				// parameters with the same key make Dictionary.Add throw ArgumentException.
				_parameters = value.ToList();
				if(_parametersDictionary == null) {
					_parametersDictionary = new Dictionary<string, ConfigurationParam>();
				}
				_parametersDictionary.Clear();
				foreach(ConfigurationParam param in _parameters) {
					_parametersDictionary.Add(param.key, param);
				}
			}
		}

		public void AddParameter(ConfigurationParam p) {
			_parameters.Add(p);
			// Reusing a key appends a second list entry while the indexer replaces the dictionary
			// entry, so lookups return the newest one and serialization writes both.
			_parametersDictionary[p.key] = p;
		}

		public void RemoveParameter(ConfigurationParam p) {
			_parameters.Remove(p);
			// The dictionary entry for p.key is removed whichever object it holds, even if p was
			// not the one indexed.
			_parametersDictionary.Remove(p.key);
		}

		private static XmlReaderSettings SafeReaderSettings() {
			// Prohibiting DTDs and setting no resolver makes the reader reject DTDs and fetch no
			// external resources.
			return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
		}

		public static ConfigurationParamDB LoadConfigFile(string configFilePath) {
			if(Application.isEditor) {
				FileStream fileStream = new FileStream(configFilePath, FileMode.Open);
				ConfigurationParamDB aux = (ConfigurationParamDB)(new XmlSerializer(typeof(ConfigurationParamDB)).Deserialize(XmlReader.Create(fileStream, SafeReaderSettings())));
				fileStream.Close();
				return aux;
			} else {
				// Outside the editor the file is decrypted to a string first; SaveConfigFile
				// produces that form by encrypting after writing.
				StringReader reader = new StringReader(Encryption.ReadEncryptedFile_ToString(configFilePath));
				ConfigurationParamDB aux = (ConfigurationParamDB)(new XmlSerializer(typeof(ConfigurationParamDB)).Deserialize(XmlReader.Create(reader, SafeReaderSettings())));
				reader.Close();
				return aux;
			}
		}

		public static void SaveConfigFile(ConfigurationParamDB db, string configFilePath) {
			FileStream fileStream = new FileStream(configFilePath, FileMode.Create);
			new XmlSerializer(typeof(ConfigurationParamDB)).Serialize(fileStream, db);
			fileStream.Flush();
			fileStream.Close();
			// The file is written as plain XML first and then passed to
			// Encryption.CreateEncryptedFile with the same path as source and destination.
			if(!Application.isEditor)
				Encryption.CreateEncryptedFile(configFilePath, configFilePath);
		}
	}
}
