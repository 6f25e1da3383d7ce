/*
 * Describes the cone dynamic object by giving the base descriptor a prefab name and two icon
 * paths, one normal and one selected.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
   [DisallowMultipleComponent]
   public class ConeDescriptor : BaseDynamicObjectDescriptor
   {
      public override string PrefabName => "ConeAGX_PF";

      protected override string GetIconName()
      {
         return "LogSim/cone_off.png";
      }
      protected override string GetIconSelectedName()
      {
         return "LogSim/cone_on.png";
      }

   }
}
