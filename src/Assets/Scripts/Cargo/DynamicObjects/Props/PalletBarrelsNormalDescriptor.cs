/*
 * Supplies the base descriptor with the prefab name of the normal-weight barrel pallet and its two
 * icon paths, one unselected and one selected.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;


namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletBarrelsNormalDescriptor : BaseDynamicObjectDescriptor
    {
        public override string PrefabName => "Pallet Of Barrels (Normal Weight)";

        protected override string GetIconName()
        {
            return "LogSim/barrel_normal_off.png";
        }

        protected override string GetIconSelectedName()
        {
            return "LogSim/barrel_normal.png";
        }

    }
}
