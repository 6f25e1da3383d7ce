using System;
using System.Collections.Generic;
using TellaDor.ContextData;

namespace TellaDor.Services {
	public interface ILocalizationService : IGlobalService, IDisposable {

		/// <summary>
		/// The path is settable at any time through this interface.
		/// </summary>
		string LocalizationPath {
			get;
			set;
		}

		string Get(string key);

		string GetFromExercise (string key);

		/// <summary>
		/// AddText accepts either a single key and text pair or a whole dictionary of them.
		/// </summary>
		void AddText(string key, string text);

		void AddText(Dictionary<string, string> textsWithkeys);

		/// <summary>
		/// Busca letras o numeros en las claves
		/// </summary>
		/// <returns>The search.</returns>
		/// <param name="expression">Expression para buscar.</param>
		List<KeyValuePair<string, string>> Search(string expression, SEARCH_TYPE searchType, SEARCH_METHOD searchMethod);

		void AddExerciseLocalizationFile(string path);
	}
}
