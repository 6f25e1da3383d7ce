// Stand-in for UIWidgets' ListViewItem: the component of one row of a ListView, with its index and owner list; a
// click on it selects it in its list (Toggle).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UIWidgets
{
    public class ListViewItem : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>Index of the item shown in the owner's data source.</summary>
        public int Index = -1;

        public ListViewBase Owner { get; set; }

        public void OnPointerClick(PointerEventData eventData)
        {
            Owner?.Toggle(Index);
        }

        /// <summary>Graphics coloured with the list's foreground colours.</summary>
        public virtual Graphic[] GraphicsForeground
        {
            get { return new Graphic[0]; }
        }
    }
}
