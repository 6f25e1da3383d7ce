/*
 * Describes the merged heavy package pallet by giving the base descriptor its prefab name and icon
 * paths for the normal and selected states.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
   [DisallowMultipleComponent]
   public class PalletPackagesMergedHeavyDescriptor : BaseDynamicObjectDescriptor
   {
      public override string PrefabName => "Pallet Of Packages (Merged) (Heavy Weight)";
      protected override string GetIconName()
      {
         return "LogSim/pallet_package_heavy_off.png";
      }
      protected override string GetIconSelectedName()
      {
         return "LogSim/pallet_package_heavy.png";
      }

   }
}
