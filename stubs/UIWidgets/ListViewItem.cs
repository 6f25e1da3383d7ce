// Stand-in for UIWidgets' ListViewItem: the component of one row of a ListView, with its index and owner list.
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public class ListViewItem : MonoBehaviour
    {
        /// <summary>Index of the item shown in the owner's data source.</summary>
        public int Index = -1;

        public ListViewBase Owner { get; set; }

        /// <summary>Graphics coloured with the list's foreground colours.</summary>
        public virtual Graphic[] GraphicsForeground
        {
            get { return new Graphic[0]; }
        }
    }
}
