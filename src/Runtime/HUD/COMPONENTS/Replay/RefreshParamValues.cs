/*
 * A data holder extending ExerciseParamValue whose constructors fill its fields in stages. The
 * seven-argument constructor sets the text and icon fields. Each longer overload first chains to
 * the next shorter one, then adds one more field: the atlas, then the additional info, then the
 * head background. The parameterless constructor leaves every field at its default.
 */
using TellaDor.Configuration;

namespace TellaDor.HUD
{
    public class RefreshParamValues : ExerciseParamValue
    {
        public RefreshParamValues()
        {
        }

        /// <summary>
        /// Chains through every shorter overload, so all ten arguments end up assigned.
        /// </summary>
        public RefreshParamValues(string id, string title, string description, string value, string showValueAs, string icon, string miniIcon, string atlas, Param[] additionalInfo, string headBackground) : this(id, title, description, value, showValueAs, icon, miniIcon, atlas, additionalInfo)
        {
            HeadBackground = headBackground;
        }

        public RefreshParamValues(string id, string title, string description, string value, string showValueAs, string icon, string miniIcon, string atlas, Param[] additionalInfo) : this(id, title, description, value, showValueAs, icon, miniIcon, atlas)
        {
            AdditionalInfo = additionalInfo;
        }

        public RefreshParamValues(string id, string title, string description, string value, string showValueAs, string icon, string miniIcon, string atlas) : this(id, title, description, value, showValueAs, icon, miniIcon)
        {
            Atlas = atlas;
        }

        public RefreshParamValues(string id, string title, string description, string value, string showValueAs, string icon, string miniIcon)
        {
            ID = id;
            Title = title;
            Description = description;
            Value = value;
            ShowValueAs = showValueAs;
            Icon = icon;
            MiniIcon = miniIcon;
        }
    }
}
