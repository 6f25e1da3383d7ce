using System;
using UnityEngine;

namespace TrainingManager
{
    public partial class TMInputToEntitiesManager
    {
        /// <summary>
        /// Ground point of the last click (the clicked editor item's position when one was right-clicked).
        /// </summary>
        public Vector3 SelectedGroundVector;

        /// <summary>
        /// Raised on each left or right click on the scenery: the ground point, the editor item clicked
        /// (only on a right click on an item tagged P_TM_Editor_Asset; null otherwise) and the button's action id.
        /// </summary>
        public event Action<Vector3, GameObject, int> OnClick;
    }
}
