// using Tellador.DynamicObject.Cargo; -- no such namespace in the project, and nothing here uses it
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    /// <summary>
    /// One descriptor per object. Unlike most pallets, the prefab name here uses the short _PF
    /// naming form.
    /// </summary>
    [DisallowMultipleComponent]
    public class PalletReelDescriptor : BaseDynamicObjectDescriptor
    {
        public override string PrefabName => "Reel_Pallet_PF";
        protected override string GetIconName()
        {
            return "LogSim/pallet_reel_off.png";
        }
        protected override string GetIconSelectedName()
        {
            return "LogSim/pallet_reel.png";
        }

    }
}
