/*
 * Instantiates a traffic vehicle's minimap icon, dust particle system and dip light under their
 * pivots from the descriptor, and stores the dust and light clones on it. Each pair is checked
 * separately, so one missing part does not stop the others from being created.
 */
using TellaDor.SimulatorModes;
using UnityEngine;

namespace Traffic.scripts
{
    public class JaltalorVehicleGraphicsCreator : DescriptorCreators<SMKTrafficVehicleGraphicsDescriptor, JaltalorVehicleGraphicsCreator>, IDescriptorCreators
    {
        private string log = "Faltan componentes en el descriptor JALTALORTrafficVehicleGraphicsCreator ";
       
        /// <summary>
        /// Hides the base member with new and is reset to true on each CreateGOs call.
        /// </summary>
        public new bool Validate { get; set; }

        public override void CreateGOs(Mode mode)
        {
            Validate = true;

            if (ObjectUtil.IsNotNull(Descriptor.MinimapIconPivot) && ObjectUtil.IsNotNull(Descriptor.MinimapIcon))
                Instantiate(Descriptor.MinimapIcon, Descriptor.MinimapIconPivot);
            else
                Validate = false;

            if (ObjectUtil.IsNotNull(Descriptor.DustParticleSystemPivot) && ObjectUtil.IsNotNull(Descriptor.DustParticleSystem))
                Descriptor.DustParticleClone = Instantiate(Descriptor.DustParticleSystem, Descriptor.DustParticleSystemPivot);
            else
                Validate = false;

            if (ObjectUtil.IsNotNull(Descriptor.DipLightPivot) && ObjectUtil.IsNotNull(Descriptor.DipLight))
                Descriptor.DipLightClone = Instantiate(Descriptor.DipLight, Descriptor.DipLightPivot);
            else
                Validate = false;

            // Logs one error per call, naming the descriptor's object, however many parts were
            // missing.
            if (!Validate)
                Debug.LogError(log+ Descriptor.gameObject.name);
        }
    }
}
