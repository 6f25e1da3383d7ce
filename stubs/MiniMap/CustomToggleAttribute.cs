// Stand-in for bl MiniMap's CustomToggle attribute: draws a bool field as a labelled toggle in the inspector; no inspector here, it only keeps the label.
using UnityEngine;

public class CustomToggleAttribute : PropertyAttribute
{
    public readonly string label;

    public CustomToggleAttribute(string label)
    {
        this.label = label;
    }
}
