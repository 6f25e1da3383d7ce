/*
 * Describes the heavy barrel pallet: the base descriptor gets its prefab name plus icon paths for
 * the normal and selected states.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
   [DisallowMultipleComponent]
   public class PalletBarrelsHeavyDescriptor : BaseDynamicObjectDescriptor
   {
      public override string PrefabName => "Pallet Of Barrels (Heavy Weight)";

      protected override string GetIconName()
      {
         return "LogSim/barrel_heavy_off.png";
      }
      protected override string GetIconSelectedName()
      {
         return "LogSim/barrel_heavy.png";
      }

   }
}
