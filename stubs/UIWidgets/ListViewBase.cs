// Stand-in for UIWidgets' ListViewBase: a list of selectable items; Select/Deselect change the selection and
// raise OnSelect/OnDeselect.
using System.Collections.Generic;
using UnityEngine;

namespace UIWidgets
{
    public abstract class ListViewBase : MonoBehaviour
    {
        private readonly List<int> selectedIndices = new List<int>();

        public bool Multiple;

        public ListViewBaseEvent OnSelect = new ListViewBaseEvent();

        public ListViewBaseEvent OnDeselect = new ListViewBaseEvent();

        /// <summary>Index of the last selected item, -1 when none.</summary>
        public int SelectedIndex
        {
            get { return selectedIndices.Count == 0 ? -1 : selectedIndices[selectedIndices.Count - 1]; }
        }

        public List<int> SelectedIndices
        {
            get { return new List<int>(selectedIndices); }
        }

        public virtual void Init()
        {
        }

        public virtual bool IsValid(int index)
        {
            return index >= 0;
        }

        public void Select(int index)
        {
            if (!IsValid(index) || selectedIndices.Contains(index))
            {
                return;
            }

            if (!Multiple)
            {
                foreach (var selected in SelectedIndices)
                {
                    Deselect(selected);
                }
            }

            selectedIndices.Add(index);
            OnSelect.Invoke(index, GetItemComponent(index));
        }

        /// <summary>An item clicked: selected, or deselected when the list keeps several selected and it is one of them.</summary>
        public void Toggle(int index)
        {
            if (Multiple && selectedIndices.Contains(index))
            {
                Deselect(index);
            }
            else
            {
                Select(index);
            }
        }

        public void Deselect(int index)
        {
            if (!selectedIndices.Remove(index))
            {
                return;
            }

            OnDeselect.Invoke(index, GetItemComponent(index));
        }

        /// <summary>Shows the data items again in the components.</summary>
        public abstract void UpdateItems();

        protected abstract ListViewItem GetItemComponent(int index);

        protected void ClearSelection()
        {
            selectedIndices.Clear();
        }
    }
}
