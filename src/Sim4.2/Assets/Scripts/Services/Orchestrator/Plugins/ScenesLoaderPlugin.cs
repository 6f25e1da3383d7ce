/*
 * Loads the exercise scenery and its extra scenes additively, one after another, and unloads them
 * on dispose. PrepareScenes queues the scenery chosen by GetScenery plus the localized scenes the
 * bundle service lists for it. LoadScene and OnSceneLoaded then work through the queue, waiting on
 * the loaded event and a DoDelay between scenes. When the queue is empty, FinishLoad releases
 * unused memory and reports Initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TellaDor.Configuration;
using TellaDor.FileManager;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class ScenesLoaderPlugin : BaseOrchestratorPlugin, IScenesLoaderPlugin
    {
        private const string LightingSufix = "_lighting";
        private const string OcclusionSufix = "_oc";
        [Inject]
        private IGlobalSceneryService _globalSceneryService;

        [Inject]
        private IBundleService bundleService;
        [Inject]
        private IContextService contextService;
        [Inject]
        private IExerciseConfigurationPlugin exercisePlugin;

        Queue<String> sceneriesToLoad = new Queue<string>();
        private string sceneToLoad;

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            // Runs before PrepareScenes, which asks the bundle service for the localized scene
            // names.
            bundleService.InitBundlesForScene();
            PrepareScenes();
            LoadScene();
        }

        public override void Dispose()
        {
            UnloadScenery();
            bundleService.UnloadBundles();
            Disposed();
        }

        private void PrepareScenes()
        {
            String scenery = GetScenery();
            sceneriesToLoad = new Queue<string>();
            sceneriesToLoad.Enqueue(scenery);
            
            // Example: for localized scenes "X_props", "X_OC" and "X_Lighting", the queue becomes
            // scenery, "X_props", "X_Lighting". Occlusion scenes are never queued, and only the
            // first lighting scene is added, after all the others.
            var localizatedScenes = bundleService.GetLocalizatedScenes(scenery, _globalSceneryService.LoadSceneFrom).ToList();
            foreach (String localizatedScen in localizatedScenes)
            {
                if (localizatedScen.ToLowerInvariant().Contains(OcclusionSufix))
                {
                    continue;
                }
                if(localizatedScen.ToLowerInvariant().Contains(LightingSufix))
                {
                    continue;
                }
                sceneriesToLoad.Enqueue(localizatedScen);
            }

            if (localizatedScenes.Any(scn => scn.ToLowerInvariant().Contains(LightingSufix)))
            {
                sceneriesToLoad.Enqueue(localizatedScenes.First(scn => scn.ToLowerInvariant().Contains(LightingSufix)));
            }
        }

        private void LoadScene()
        {
            if (sceneriesToLoad.Count > 0)
            {
                // Subscribing per scene and unsubscribing in OnSceneLoaded keeps one handler
                // attached at a time, so each loaded event advances the queue only once.
                _globalSceneryService.OnSceneryLoaded += OnSceneLoaded;
                sceneToLoad = sceneriesToLoad.Dequeue();
                PrintProgress(sceneToLoad);
                _globalSceneryService.LoadSceneAdditive(sceneToLoad);
            }
        }

        private void OnSceneLoaded(String sceneryPath)
        {
            _globalSceneryService.OnSceneryLoaded -= OnSceneLoaded;
            DoDelay("Last Loaded: " + sceneToLoad, LoadNextScene);
        }

        private void LoadNextScene()
        {
            if (sceneriesToLoad.Any())
            {
                LoadScene();
                return;
            }
            FinishLoad();
        }
        private void FinishLoad()
        {
            sceneriesToLoad.Clear();
            // Collecting first lets Resources.UnloadUnusedAssets also release assets that were
            // referenced only by managed objects now unreachable.
            GC.Collect();
            Resources.UnloadUnusedAssets();
            Initialized();
        }

        private void UnloadScenery()
        {
            // Uses the same GetScenery result as loading, so the exercise parameters must still be
            // available at dispose. Localized scenes are looked up from the bundle source and
            // unloaded only if currently loaded.
            String scenery = GetScenery();
            UnityEngine.SceneManagement.SceneManager.UnloadScene(scenery);
            bundleService.UnloadSceneBundle(scenery);
            foreach (var localizatedScen in bundleService.GetLocalizatedScenes(scenery, LoadFromSource.Bundle))
            {
                if (UnityEngine.SceneManagement.SceneManager.GetSceneByName(localizatedScen).isLoaded)
                {
                    UnityEngine.SceneManagement.SceneManager.UnloadScene(localizatedScen);
                    bundleService.UnloadSceneBundle(localizatedScen);
                }
            }

        }

        private string GetScenery()
        {
            
            string scenery;
            // A "SCENARIO" entry in the exercise parameters overrides the template's scenery. If
            // that entry is absent and the configuration is null, the result is null.
            if (!exercisePlugin.ExerciseParams.TryGetValue("SCENARIO", out scenery) && ObjectUtil.IsNotNull(exercisePlugin.ExerciseConfiguration))
            {
                scenery = exercisePlugin.ExerciseConfiguration.ExerciseTemplate.Scenery;
            }
            return scenery;
        }
    }
}
