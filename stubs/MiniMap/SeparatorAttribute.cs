// Stand-in for bl MiniMap's Separator attribute: an inspector header line with a title above a field; no inspector here, it only keeps the title.
using UnityEngine;

public class SeparatorAttribute : PropertyAttribute
{
    public readonly string title;

    public SeparatorAttribute()
    {
        title = string.Empty;
    }

    public SeparatorAttribute(string title)
    {
        this.title = title;
    }
}
