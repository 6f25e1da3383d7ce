/*
 * Describes the tall merged package pallet: the base descriptor gets its prefab name and icon
 * paths for the normal and selected states.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
   [DisallowMultipleComponent]
   public class PalletTallPackagesDescriptor : BaseDynamicObjectDescriptor
   {
      public override string PrefabName => "Pallet Of Packages_Tall (Merged)";
      protected override string GetIconName()
      {
         return "LogSim/pallet_package_tall_off.png";
      }
      protected override string GetIconSelectedName()
      {
         return "LogSim/pallet_package_tall.png";
      }

   }
}
