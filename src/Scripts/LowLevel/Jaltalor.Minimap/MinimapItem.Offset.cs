using UnityEngine;

namespace minimap
{
    public partial class MinimapItem
    {
        [SerializeField]
        [Tooltip("World offset added to the target position before placing the icon")]
        private Vector3 _offSet = Vector3.zero;

        public Vector3 OffSet
        {
            get
            {
                return _offSet;
            }
            set
            {
                _offSet = value;
            }
        }
    }
}
