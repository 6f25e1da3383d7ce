/*
 * Gives the base descriptor the prefab name of the merged normal-weight package pallet and its two
 * icon paths, one normal and one selected.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletPackagesMergedNormalDescriptor : BaseDynamicObjectDescriptor
    {
        public override string PrefabName => "Pallet Of Packages (Merged) (Normal Weight)";
        protected override string GetIconName()
        {
            return "LogSim/pallet_package_off.png";
        }
        protected override string GetIconSelectedName()
        {
            return "LogSim/pallet_package.png";
        }

    }
}
