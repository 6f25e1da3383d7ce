/*
 * Gives the base descriptor the prefab name for the eight-box package pallet and its two icon
 * paths, one normal and one selected.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo {
    [DisallowMultipleComponent]
    public class Pallet8PackagesDescriptor : BaseDynamicObjectDescriptor
    {
        public override string PrefabName => "Pallet Of Packages (Splitted) 8 Boxes";

        protected override string GetIconName()
        {
            return "LogSim/pallet_off.png";
        }
        protected override string GetIconSelectedName()
        {
            return "LogSim/pallet.png";
        }
    }
}
