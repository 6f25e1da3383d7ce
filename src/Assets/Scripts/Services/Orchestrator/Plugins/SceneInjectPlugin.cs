/*
 * Injects dependencies into scene objects. Every GameObject whose MultiTag carries
 * Tags.SceneInjectable, and every GameObject holding a BaseCullingBehaviour, is passed to the
 * Zenject container before the plugin reports Initialized. Only active objects are found, and an
 * object matching both passes is injected twice.
 */
using System;
using Core.CullingSystem.Behaviours;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class SceneInjectPlugin : BaseOrchestratorPlugin, ISceneInjectPlugin
    {
        [Inject]
        private DiContainer container;

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);

            foreach (MultiTag multitag in UnityEngine.Object.FindObjectsOfType<MultiTag>())
            {
                if (multitag.ContainsTag(Tags.SceneInjectable))
                {
                    container.InjectGameObject(multitag.gameObject, true);
                }
            }

            foreach (BaseCullingBehaviour cullingObject in UnityEngine.Object.FindObjectsOfType<BaseCullingBehaviour>())
            {
                container.InjectGameObject(cullingObject.gameObject, true);
            }

            Initialized();
        }

        public override void Dispose()
        {
            Disposed();
        }
    }
}
