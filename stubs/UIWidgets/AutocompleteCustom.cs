// Stand-in for UIWidgets' AutocompleteCustom: filters the DataSource values with the text typed in InputField
// (Startswith or Contains, as subclasses define them) and shows the matches in DisplayListView; choosing one
// writes its string value in the InputField and selects it in TargetListView.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public abstract class AutocompleteCustom<TValue, TListViewComponent, TListView> : MonoBehaviour
        where TListViewComponent : ListViewItem
        where TListView : ListViewCustom<TListViewComponent, TValue>
    {
        private InputField inputField;

        public ObservableList<TValue> DataSource = new ObservableList<TValue>();

        public TListView TargetListView;

        public TListView DisplayListView;

        public AutocompleteFilter FilterType = AutocompleteFilter.Startswith;

        public bool CaseSensitive;

        public InputField InputField
        {
            get { return inputField; }
            set
            {
                if (inputField != null)
                {
                    inputField.onValueChanged.RemoveListener(ApplyFilter);
                }

                inputField = value;
                if (inputField != null)
                {
                    inputField.onValueChanged.AddListener(ApplyFilter);
                }
            }
        }

        public abstract bool Contains(TValue value);

        public abstract bool Startswith(TValue value);

        protected abstract string GetStringValue(TValue value);

        /// <summary>Shows in DisplayListView the values that match the input text.</summary>
        public virtual void ApplyFilter(string input)
        {
            if (DisplayListView == null)
            {
                return;
            }

            var matches = new List<TValue>();
            if (!string.IsNullOrEmpty(input))
            {
                foreach (var value in DataSource)
                {
                    if (FilterType == AutocompleteFilter.Startswith ? Startswith(value) : Contains(value))
                    {
                        matches.Add(value);
                    }
                }
            }

            DisplayListView.DataSource = new ObservableList<TValue>(matches);
        }

        /// <summary>Takes the value shown at the index of DisplayListView.</summary>
        public virtual void Choose(int index)
        {
            var value = DisplayListView.DataSource[index];
            if (inputField != null)
            {
                inputField.text = GetStringValue(value);
            }

            if (TargetListView != null)
            {
                var targetIndex = TargetListView.DataSource.IndexOf(value);
                if (targetIndex < 0)
                {
                    TargetListView.DataSource.Add(value);
                    targetIndex = TargetListView.DataSource.IndexOf(value);
                }

                TargetListView.Select(targetIndex);
            }
        }
    }
}
