/*
 * Stores one flag, true by default, stating whether this button activates physics.
 */
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_PhysicsButton : AbstractHComponentDescriptor
    {
        [ BoxGroup("Physics"), Required, LabelText("Activate Physics?"),  ChildGameObjectsOnly] 
        public bool activatePhysics = true;
    }
}
