using TellaDor.Graphics;
using TellaDor.SimulatorModes;
using UnityEngine;

namespace EC_Framework
{
    /// <summary>
    /// Paints the vehicle model: applies the color masks (channel colors, tiling and offset) of every
    /// MaterialDescriptor under the model to its renderer.
    /// </summary>
    public class ColorMaskHandler
    {
        private readonly GameObject model3D;

        public ColorMaskHandler(GameObject model3D)
        {
            this.model3D = model3D;
        }

        public void Create()
        {
            if (ObjectUtil.IsNull(model3D))
            {
                return;
            }

            foreach (MaterialDescriptor descriptor in model3D.GetComponentsInChildren<MaterialDescriptor>(true))
            {
                MaterialCreator.SetProperties(descriptor, Mode.Simulation);
            }
        }
    }
}
