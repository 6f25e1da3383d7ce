// Stand-in for UIWidgets' Tabs: a tab strip; setting TabObjects makes a button for each tab in Container, a copy of
// DefaultTabButton named and labelled by the tab, whose click selects it, and selects the first tab; selecting a tab shows
// its object and hides the others', and shows its button as the active one (not interactable).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
    public class Tabs : MonoBehaviour
    {
        public Transform Container;
        public Button DefaultTabButton;

        private Tab[] tabObjects = new Tab[0];
        private readonly List<Button> buttons = new List<Button>();

        public Tab[] TabObjects
        {
            get { return tabObjects; }
            set
            {
                tabObjects = value ?? new Tab[0];
                SelectedTab = null;
                UpdateButtons();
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
            for (int i = 0; i < tabObjects.Length; i++)
            {
                if (tabObjects[i].TabObject != null)
                {
                    tabObjects[i].TabObject.SetActive(tabObjects[i] == SelectedTab);
                }
                if (i < buttons.Count)
                {
                    buttons[i].interactable = tabObjects[i] != SelectedTab;
                }
            }
        }

        private void UpdateButtons()
        {
            buttons.ForEach(button => Destroy(button.gameObject));
            buttons.Clear();
            if (DefaultTabButton == null)
            {
                return;
            }
            DefaultTabButton.gameObject.SetActive(false);
            foreach (Tab tab in tabObjects)
            {
                var button = Instantiate(DefaultTabButton, Container, false);
                button.name = tab.Name;
                button.gameObject.SetActive(true);
                var label = button.GetComponentInChildren<Text>();
                if (label != null)
                {
                    label.text = tab.Name;
                }
                string tabName = tab.Name;
                button.onClick.AddListener(() => SelectTab(tabName));
                buttons.Add(button);
            }
        }
    }
}
