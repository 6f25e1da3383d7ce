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
	/// The groups of exercise results (data/ResultsParameters.xml) that the results screen fills in.
	/// </summary>
	[Serializable]
	[XmlRootAttribute("ResultDB")]
	public class ResultDB {

		List<ResultsParam> _parameters;

		List<ResultsParam> _originalParameters;

		public ResultDB() {
			_parameters = new List<ResultsParam>();
		}

		[XmlArrayItem]
		public List<ResultsParam> Parameters {
			get { return _parameters; }
			set { _parameters = value ?? new List<ResultsParam>(); }
		}

		public ResultsParam GetParamByID(string id) {
			return _parameters.Find(p => p.key == id);
		}

		/// <summary>
		/// Keeps a copy of the groups as loaded, before an exercise fills in their totals and lines.
		/// </summary>
		public void SaveOriginalValues() {
			_originalParameters = _parameters.Select(p => p.Clone()).ToList();
		}

		private static XmlReaderSettings SafeReaderSettings() {
			return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
		}

		public static ResultDB LoadConfigFile(string configFilePath) {
			if(Application.isEditor) {
				using(FileStream fileStream = new FileStream(configFilePath, FileMode.Open, FileAccess.Read)) {
					return (ResultDB)(new XmlSerializer(typeof(ResultDB)).Deserialize(XmlReader.Create(fileStream, SafeReaderSettings())));
				}
			} else {
				using(StringReader reader = new StringReader(Encryption.ReadEncryptedFile_ToString(configFilePath))) {
					return (ResultDB)(new XmlSerializer(typeof(ResultDB)).Deserialize(XmlReader.Create(reader, SafeReaderSettings())));
				}
			}
		}
	}
}
