using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.SceneryService {
	[Serializable]
	public class ScenesData : ScriptableObject, IScenesData {
		[SerializeField] private List<ScenesLocalizedData> _data;
		[SerializeField] private List<string> _scenariesList;
		[SerializeField] private List<string> _localizationsList;

		public List<string> ScenariesList {
			get { return _scenariesList; }
		}

		public List<string> LocalizationsList {
			get { return _localizationsList; }
		}

		string _default = "DEFAULT";

		public ScenesData() {
			_scenariesList = new List<string>();
			_localizationsList = new List<string>();
			_data = new List<ScenesLocalizedData>();
			ScenariesList.Add(_default);
			LocalizationsList.Add(_default);
			Data.Add(new ScenesLocalizedData(_default, _default));
		}

		public List<ScenesLocalizedData> Data {
			get { return _data; }
		}

		public bool ScenaryContains(string scenary) {
			return _scenariesList.Contains(scenary);
		}

		public bool LocalizationContains(string localization) {
			return _localizationsList.Contains(localization);
		}

		public void AddScene(string scene) {
			if (ScenariesList.Contains(scene)) {
				return;
			}
			ScenariesList.Add(scene);
			foreach (string loc in LocalizationsList) {
				Data.Add(new ScenesLocalizedData(scene, loc));
			}
			SetDirtyAsset();
		}

		public void AddLocalization(string loc) {
			if (LocalizationsList.Contains(loc)) {
				return;
			}
			LocalizationsList.Add(loc);
			foreach (string scene in ScenariesList) {
				Data.Add(new ScenesLocalizedData(scene, loc));
			}
			SetDirtyAsset();
		}

		public void RemoveScene(string scene) {
			if (ScenariesList.Contains(scene) == false) {
				return;
			}
			ScenariesList.Remove(scene);
			for (int i = Data.Count - 1; i >= 0; i--) {
				if (Data[i].scenary == scene) {
					Data.Remove(Data[i]);
				}
			}
			SetDirtyAsset();
		}

		public void RemoveLocalization(string localization) {
			if (LocalizationsList.Contains(localization) == false) {
				return;
			}
			LocalizationsList.Remove(localization);
			for (int i = Data.Count - 1; i >= 0; i--) {
				if (Data[i].localization == localization) {
					Data.Remove(Data[i]);
				}
			}
			SetDirtyAsset();
		}

		private void SetDirtyAsset() {
#if UNITY_EDITOR
			UnityEditor.EditorUtility.SetDirty(this);
#endif
		}

		public T GetSetting<T>() where T : ScriptableObject {
			return Data.First(i => i.scenary == _default && i.localization == _default).GetSetting<T>();
		}

		public T GetSetting<T>(string scenary, string localization) where T : ScriptableObject {
			return Data.First(i => i.scenary == scenary && i.localization == localization).GetSetting<T>();
		}
	}
}
