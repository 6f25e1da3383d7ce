/*
 * Reuses the MSP belt, handbrake and preheating handler, also fetching the BHP descriptor before
 * base initialization.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class BHPBeltHandbrakePreheatingHandler : MSPBeltHandbrakePreheatingHandler
    {
        private HDES_BHP_BeltHandbrakePreheating _descBeltHandbrakePreheating;
        
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descBeltHandbrakePreheating = GetComponent<HDES_BHP_BeltHandbrakePreheating>();
            
            base.InitializeComponent(screen, descriptor);
        }
    }

}
