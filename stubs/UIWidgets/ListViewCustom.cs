// Stand-in for UIWidgets' ListViewCustom: a ListView of TItem data items, each one shown by a copy of the
// DefaultItem component (placed under Container) that gets the item through IViewData.SetData; it updates itself
// whenever its ObservableList data source changes. Until one is set, its data source holds the items that the scene
// gives it (customItems).
using System.Collections.Generic;
using UnityEngine;

namespace UIWidgets
{
    public class ListViewCustom<TComponent, TItem> : ListViewBase
        where TComponent : ListViewItem
    {
        private readonly List<TComponent> components = new List<TComponent>();
        private ObservableList<TItem> dataSource;
        private bool inited;

        /// <summary>The template of the row components.</summary>
        public TComponent DefaultItem;

        /// <summary>Parent of the row components.</summary>
        public Transform Container;

        [SerializeField]
        protected List<TItem> customItems = new List<TItem>();

        public ObservableList<TItem> DataSource
        {
            get
            {
                if (dataSource == null)
                {
                    SetDataSource(new ObservableList<TItem>(customItems));
                }

                return dataSource;
            }

            set
            {
                Init();
                SetDataSource(value);
            }
        }

        public override void Init()
        {
            if (inited)
            {
                return;
            }

            inited = true;
            if (DefaultItem != null)
            {
                DefaultItem.gameObject.SetActive(false);
            }
        }

        public override bool IsValid(int index)
        {
            return index >= 0 && index < DataSource.Count;
        }

        public override void UpdateItems()
        {
            var items = DataSource;
            for (var i = 0; i < items.Count; i++)
            {
                var component = GetOrCreateComponent(i);
                if (component == null)
                {
                    continue;
                }

                component.Index = i;
                component.Owner = this;
                component.gameObject.SetActive(true);
                SetData(component, items[i]);
            }

            for (var i = items.Count; i < components.Count; i++)
            {
                components[i].gameObject.SetActive(false);
            }
        }

        /// <summary>Shows the item in the component.</summary>
        protected virtual void SetData(TComponent component, TItem item)
        {
            var view = component as IViewData<TItem>;
            if (view != null)
            {
                view.SetData(item);
            }
        }

        protected override ListViewItem GetItemComponent(int index)
        {
            return index >= 0 && index < components.Count ? components[index] : null;
        }

        protected virtual void Awake()
        {
            Init();
        }

        private void SetDataSource(ObservableList<TItem> value)
        {
            if (dataSource != null)
            {
                dataSource.OnChange -= UpdateItems;
            }

            dataSource = value ?? new ObservableList<TItem>();
            dataSource.OnChange += UpdateItems;
            ClearSelection();
            UpdateItems();
        }

        private TComponent GetOrCreateComponent(int index)
        {
            while (components.Count <= index)
            {
                if (DefaultItem == null)
                {
                    return null;
                }

                var component = Instantiate(DefaultItem, Container != null ? Container : transform);
                components.Add(component);
            }

            return components[index];
        }
    }
}
