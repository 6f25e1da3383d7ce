// Stand-in for Edy's EdyCommonTools HelpBoxAttribute: inspector note shown above a field (no effect at run time).
using System;
using UnityEngine;

namespace EdyCommonTools
{
    public enum HelpBoxMessageType { None, Info, Warning, Error }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HelpBoxAttribute : PropertyAttribute
    {
        public readonly string text;
        public readonly HelpBoxMessageType messageType;

        public HelpBoxAttribute(string text, HelpBoxMessageType messageType = HelpBoxMessageType.None)
        {
            this.text = text;
            this.messageType = messageType;
        }
    }
}
