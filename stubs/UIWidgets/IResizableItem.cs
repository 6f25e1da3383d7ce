// Stand-in for UIWidgets' IResizableItem: a list item whose listed GameObjects are resized with the list's columns.
using UnityEngine;

namespace UIWidgets
{
    public interface IResizableItem
    {
        GameObject[] ObjectsToResize { get; }
    }
}
