using TellaDor.HUD;
using System;
using UnityEngine;

namespace TellaDor.Services
{
	public interface IBundleService : IGlobalService
	{
		event BundleManagerVersion OnBundleVersionResult;

		event LoadingBundle OnLoadingBundle;

		/// <returns>The latest version.</returns>
		string ReadLatestVersion();

		/// <summary>
		///Loads a bundle asset
		/// </summary>
		void LoadAsset(string name, Action<UnityEngine.Object> onLoad);

		/// <summary>
		/// The array overloads return all results through one callback that takes an Object array.
		/// </summary>
		void LoadAssets(string[] names, Action<UnityEngine.Object[]> onLoad);

		/// <summary>
		/// allows to specify the extension that should be loaded from the bundle
		/// </summary>
		void LoadAssets(string[] names, string extension, Action<UnityEngine.Object[]> onLoad);

		/// <summary>
		///Loads a asset from the Resources folder
		/// </summary>
		void LoadFromResources(string name, Action<UnityEngine.Object> onLoad);

		/// <summary>
		/// Loads every asset contained by the specified bundle
		/// </summary>
		void LoadAllAssetsFromBundle(string bundleName, Action<UnityEngine.Object[]> onLoad);

		/// <summary>
		/// Scene loads report BundleLoadStatus values, together with a string, through
		/// onStatusChanged. The additive variant uses the same callback shape.
		/// </summary>
		void LoadScene(string sceneName, Action<string, BundleLoadStatus> onStatusChanged);

		void LoadSceneAdditive(string sceneName, Action<string, BundleLoadStatus> onStatusChanged);

		/// <summary>
		/// The LoadSceneBundle callback carries no status or name, unlike LoadScene.
		/// </summary>
		void LoadSceneBundle(string sceneName, Action OnBundleLoaded);

		/// <summary>
		/// Get the name of every asset loaded from every bundle
		/// </summary>
		string[] GetLoadedAssetBundlesName();

		/// <summary>
		/// loadSceneFrom defaults to Bundle. The default is compiled into each caller, so changing
		/// it requires rebuilding them.
		/// </summary>
		string[] GetLocalizatedScenes(string name, LoadFromSource loadSceneFrom = LoadFromSource.Bundle);

		void InitBundlesForScene();

		/// <summary>
		/// Unloads a bundle name if it is loaded and returns true if everything is ok
		/// </summary>
		bool UnloadBundle(string bundleName, bool clean);

		void UnloadBundles();

		void UnloadSceneBundle(string sceneName);
	}

}
