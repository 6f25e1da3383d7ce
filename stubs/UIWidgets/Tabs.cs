// Stand-in for UIWidgets' Tabs: a tab strip; setting TabObjects selects the first tab, selecting a tab shows its object and hides the others'.
using UnityEngine;

namespace UIWidgets
{
    public class Tabs : MonoBehaviour
    {
        private Tab[] tabObjects = new Tab[0];

        public Tab[] TabObjects
        {
            get { return tabObjects; }
            set
            {
                tabObjects = value ?? new Tab[0];
                SelectedTab = null;
                if (tabObjects.Length > 0)
                {
                    SelectTab(tabObjects[0].Name);
                }
            }
        }

        public Tab SelectedTab { get; protected set; }

        public void SelectTab(string tabName)
        {
            foreach (Tab tab in tabObjects)
            {
                if (tab.Name == tabName)
                {
                    SelectedTab = tab;
                }
            }
            foreach (Tab tab in tabObjects)
            {
                if (tab.TabObject != null)
                {
                    tab.TabObject.SetActive(tab == SelectedTab);
                }
            }
        }
    }
}
