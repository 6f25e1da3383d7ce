/*
 * Writes a MaterialDescriptor's colour-mask settings into its renderer through a
 * MaterialPropertyBlock, so per-object shader values change without editing the shared material.
 * CreateGOs passes the descriptor and the current mode to SetProperties. SetProperties clears the
 * shared static block, reads the renderer's existing block into it, applies the colours and the
 * tiling/offset, then writes the block back. The block and the mode are static fields shared by
 * every call, and each call overwrites what the previous one left.
 */
using System.Linq;
using TellaDor.SimulatorModes;
using UnityEngine;

namespace TellaDor.Graphics
{
    public class MaterialCreator : DescriptorCreators< MaterialDescriptor, MaterialCreator >, IDescriptorCreators
    {
        #region Properties
        /// <summary>
        /// One block is reused for every descriptor. The Clear at the start of SetProperties drops
        /// values left over from the previous descriptor.
        /// </summary>
        private static readonly MaterialPropertyBlock _block = new MaterialPropertyBlock();
        public bool Validate { get; set; }

        private string log = "Faltan componentes en el descriptor SMKTrafficVehicleGraphicsCreator ";
        #endregion
        
        #region Methods

        public override void CreateGOs(Mode mode)
        {
            SetProperties(Descriptor, mode);
        }

        /// <summary>
        /// Set at the start of SetProperties and read by SetColor. It keeps the last mode passed
        /// in.
        /// </summary>
        private static Mode _mode;

        public static void SetProperties(MaterialDescriptor descriptor, Mode mode)
        {
            _mode = mode;
            _block.Clear();
            // GetRenderer searches the object and its children when no renderer is assigned.
            // Reading the current block first keeps any other properties already set on that
            // renderer.
            descriptor.GetRenderer().GetPropertyBlock(_block);
            SetColor(descriptor, _block);
            SetOffset(descriptor, _block);
            descriptor.Renderer.SetPropertyBlock(_block);
        }

        private static void SetColor(MaterialDescriptor descriptor, MaterialPropertyBlock block)
        {
            // A random colour index is rolled only in Simulation and Editor modes. In every other
            // mode the stored BlockColorElement is kept as it is.
            if (_mode.Equals(Mode.Simulation) || _mode.Equals(Mode.Editor))
            {                
                if (descriptor.RandomColor) SetRandomColor(descriptor);
            }

            // The channel flags are written as 1 or 0 whatever the mode.
            SetEnabledVariables(descriptor, block);

            SetChannels(descriptor, block);
        }

        /// <summary>
        /// Picks an index from the first enabled channel only, checking R, G, B, A in that order.
        /// SetChannels then uses that same index for every channel. Example: R enabled with 3
        /// colours gives 0, 1 or 2, because the int upper bound of Random.Range is exclusive. An
        /// empty list gives 0. With no channel enabled the index is left unchanged.
        /// </summary>
        private static void SetRandomColor(MaterialDescriptor descriptor)
        {
            if (descriptor.RChannel.ChannelEnabled)
            {
                descriptor.BlockColorElement = Random.Range(0, descriptor.RChannel.ColorMask.Count);
                return;
            }

            if (descriptor.GChannel.ChannelEnabled)
            {
                descriptor.BlockColorElement = Random.Range(0, descriptor.GChannel.ColorMask.Count);
                return;
            }

            if (descriptor.BChannel.ChannelEnabled)
            {
                descriptor.BlockColorElement = Random.Range(0, descriptor.BChannel.ColorMask.Count);
                return;
            }

            if (descriptor.AChannel.ChannelEnabled)
                descriptor.BlockColorElement = Random.Range(0, descriptor.AChannel.ColorMask.Count);
        }

        private static void SetEnabledVariables(MaterialDescriptor descriptor, MaterialPropertyBlock block)
        {
            block.SetFloat("_ChannelR", descriptor.RChannel.ChannelEnabled ? 1 : 0);
            block.SetFloat("_ChannelG", descriptor.GChannel.ChannelEnabled ? 1 : 0);
            block.SetFloat("_ChannelB", descriptor.BChannel.ChannelEnabled ? 1 : 0);
            block.SetFloat("_ChannelA", descriptor.AChannel.ChannelEnabled ? 1 : 0);
        }

        /// <summary>
        /// Each enabled channel with a non-empty list gets colour number BlockColorElement from its
        /// own list, or index 0 when its list is too short. Example: index 2, with R holding 3
        /// colours and G holding 1, gives R[2] and G[0]. Disabled or empty channels keep whatever
        /// colour the renderer's block already had.
        /// </summary>
        private static void SetChannels(MaterialDescriptor descriptor, MaterialPropertyBlock block)
        {
            if (descriptor.RChannel.ChannelEnabled && descriptor.RChannel.ColorMask.Any())
                block.SetColor("_ColorMask0", descriptor.RChannel.ColorMask[descriptor.RChannel.ColorMask.Count > descriptor.BlockColorElement ? descriptor.BlockColorElement : 0]);
            if (descriptor.GChannel.ChannelEnabled && descriptor.GChannel.ColorMask.Any())
                block.SetColor("_ColorMask1", descriptor.GChannel.ColorMask[descriptor.GChannel.ColorMask.Count > descriptor.BlockColorElement ? descriptor.BlockColorElement : 0]);
            if (descriptor.BChannel.ChannelEnabled && descriptor.BChannel.ColorMask.Any())
                block.SetColor("_ColorMask2", descriptor.BChannel.ColorMask[descriptor.BChannel.ColorMask.Count > descriptor.BlockColorElement ? descriptor.BlockColorElement : 0]);
            if (descriptor.AChannel.ChannelEnabled && descriptor.AChannel.ColorMask.Any())
                block.SetColor("_ColorMask3", descriptor.AChannel.ColorMask[descriptor.AChannel.ColorMask.Count > descriptor.BlockColorElement ? descriptor.BlockColorElement : 0]);
        }

        /// <summary>
        /// Tiling and offset are always written, including the defaults (1,1) and (0,0).
        /// </summary>
        private static void SetOffset(MaterialDescriptor descriptor, MaterialPropertyBlock block)
        {
            block.SetVector("_TilingCM", descriptor.TilingColorMask);
            block.SetVector("_OffsetCM", descriptor.OffsetColorMask);
        }
        #endregion
    }
}
