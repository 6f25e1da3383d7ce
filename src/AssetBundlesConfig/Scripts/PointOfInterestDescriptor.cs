/*
 * Holds a bl_MMItemInfo value set in the Unity inspector and exposes it through a read-only
 * property.
 */
using UnityEngine;

namespace minimap
{
    public class PointOfInterestDescriptor: MonoBehaviour
    {
        public bl_MMItemInfo ItemInfo
        {
            get
            {

                return _itemInfo;
            }
        }
        [SerializeField]
        private bl_MMItemInfo _itemInfo;
    }
}
