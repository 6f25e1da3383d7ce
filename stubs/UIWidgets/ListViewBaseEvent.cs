// Stand-in for UIWidgets' ListViewBaseEvent: the select/deselect event of a ListView (item index and component).
using UnityEngine.Events;

namespace UIWidgets
{
    public class ListViewBaseEvent : UnityEvent<int, ListViewItem>
    {
    }
}
