// Stand-in for Odin Inspector's attributes (namespace Sirenix.OdinInspector): editor-only decorations of fields
// (groups, labels, pickers, conditions); they keep their arguments and change nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public abstract class PropertyGroupAttribute : Attribute
    {
        protected PropertyGroupAttribute(string groupId, float order = 0f)
        {
            GroupID = groupId;
            Order = order;
        }

        public string GroupID { get; }
        public float Order { get; set; }
    }

    public class BoxGroupAttribute : PropertyGroupAttribute
    {
        public BoxGroupAttribute(string group = "_DefaultBoxGroup", bool showLabel = true, bool centerLabel = false, float order = 0f)
            : base(group, order)
        {
            ShowLabel = showLabel;
            CenterLabel = centerLabel;
        }

        public bool ShowLabel { get; set; }
        public bool CenterLabel { get; set; }
    }

    public class FoldoutGroupAttribute : PropertyGroupAttribute
    {
        public FoldoutGroupAttribute(string groupName, float order = 0f) : base(groupName, order)
        {
        }

        public FoldoutGroupAttribute(string groupName, bool expanded, float order = 0f) : base(groupName, order)
        {
            Expanded = expanded;
        }

        public bool Expanded { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string title, string subtitle = null, bool bold = true, bool horizontalLine = true)
        {
            Title = title;
            Subtitle = subtitle;
            Bold = bold;
            HorizontalLine = horizontalLine;
        }

        public string Title { get; }
        public string Subtitle { get; }
        public bool Bold { get; }
        public bool HorizontalLine { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, bool animate = true)
        {
            Condition = condition;
            Animate = animate;
        }

        public ShowIfAttribute(string condition, object optionalValue, bool animate = true)
        {
            Condition = condition;
            Value = optionalValue;
            Animate = animate;
        }

        public string Condition { get; }
        public object Value { get; }
        public bool Animate { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class ListDrawerSettingsAttribute : Attribute
    {
        public bool DraggableItems { get; set; } = true;
        public bool IsReadOnly { get; set; }
        public bool Expanded { get; set; }
        public bool ShowIndexLabels { get; set; }
        public int NumberOfItemsPerPage { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class AssetListAttribute : Attribute
    {
        public string Path { get; set; }
        public bool AutoPopulate { get; set; }
        public string Tags { get; set; }
        public string LayerNames { get; set; }
        public string AssetNamePrefix { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class RequiredAttribute : Attribute
    {
        public RequiredAttribute()
        {
        }

        public RequiredAttribute(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class ChildGameObjectsOnlyAttribute : Attribute
    {
        public bool IncludeSelf { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class HideReferenceObjectPickerAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class HideLabelAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class ShowInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class InlinePropertyAttribute : Attribute
    {
        public int LabelWidth { get; set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class EnumToggleButtonsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
    public class ShowOdinSerializedPropertiesInInspectorAttribute : Attribute
    {
    }
}
