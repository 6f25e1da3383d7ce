/*
 * A CullingCamera that overrides Start with an empty body and instead registers itself through
 * AddCamera on the CullingManager that Zenject passes to Construct.
 */
using Core.CullingSystem;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class InjectedCullingCamera : CullingCamera
    {
        private CullingManager _cullingManager;

        protected override void Start()
        {
        }

        [Inject]
        private void Construct(CullingManager cullingManager)
        {
            _cullingManager = cullingManager;
            AddCamera(_cullingManager);
        }
    }
}
