/*
 * Descriptor with no fields; only its type tells it apart.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_GeneralCategory : AbstractHComponentDescriptor
    {
    }
}
