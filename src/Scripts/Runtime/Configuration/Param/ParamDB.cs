using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Configuration {
	/// <summary>
	/// The exercise parameters (data/ExerciseParameters.xml): for each key (SCENARIO, VEHICLE_TYPE, WEATHER_TYPE...)
	/// its texts and the values it can take.
	/// </summary>
	[Serializable]
	[XmlRootAttribute("ParamDB")]
	public class ParamDB {

		List<ExerciseParam> _parameters;

		Dictionary<string, ExerciseParam> _parametersDictionary;

		public ParamDB() {
			_parameters = new List<ExerciseParam>();
			_parametersDictionary = new Dictionary<string, ExerciseParam>();
		}

		public ExerciseParam GetParamByID(string id) {
			ExerciseParam param;
			if(id != null && _parametersDictionary.TryGetValue(id, out param))
				return param;
			else
				return null;
		}

		public ExerciseParam GetClonedParamByID(string id) {
			ExerciseParam original = GetParamByID(id);
			if(original == null)
				return null;
			ExerciseParam param = new ExerciseParam(original.key, original.value, original.Title, original.Description, original.Atlas);
			param.Category = original.Category;
			param.Alias = original.Alias;
			param.BABehaviours = original.BABehaviours == null ? null : (string[])original.BABehaviours.Clone();
			param.Values = original.ClonedValues;
			return param;
		}

		[XmlArrayItem]
		public ExerciseParam[] Parameters {
			get { return _parameters.ToArray(); }
			set {
				_parameters = value == null ? new List<ExerciseParam>() : value.ToList();
				_parametersDictionary.Clear();
				foreach(ExerciseParam param in _parameters) {
					_parametersDictionary[param.key] = param;
				}
			}
		}

		/// <summary>The categories of the parameters, with their icons.</summary>
		[XmlArrayItem]
		public List<ParamCategory> Categories { get; set; } = new List<ParamCategory>();

		public void AddParameter(ExerciseParam p) {
			_parameters.Add(p);
			_parametersDictionary[p.key] = p;
		}

		private static XmlReaderSettings SafeReaderSettings() {
			return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
		}

		public static ParamDB LoadConfigFile(string configFilePath) {
			if(Application.isEditor) {
				using(FileStream fileStream = new FileStream(configFilePath, FileMode.Open, FileAccess.Read)) {
					return (ParamDB)(new XmlSerializer(typeof(ParamDB)).Deserialize(XmlReader.Create(fileStream, SafeReaderSettings())));
				}
			} else {
				using(StringReader reader = new StringReader(Encryption.ReadEncryptedFile_ToString(configFilePath))) {
					return (ParamDB)(new XmlSerializer(typeof(ParamDB)).Deserialize(XmlReader.Create(reader, SafeReaderSettings())));
				}
			}
		}
	}
}
