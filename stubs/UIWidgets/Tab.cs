// Stand-in for UIWidgets' Tab: a tab of a Tabs widget, its name and the GameObject shown while it is selected.
using System;
using UnityEngine;

namespace UIWidgets
{
    [Serializable]
    public class Tab
    {
        public string Name;
        public GameObject TabObject;
    }
}
