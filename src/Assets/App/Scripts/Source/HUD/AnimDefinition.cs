namespace TellaDor.HUD
{
    /// <summary>
    /// A sprite animation read from the GUI manager configuration: frames spritePrefix+minValue..maxValue of an atlas.
    /// </summary>
    public class AnimDefinition : IAnimDefinition
    {
        public string atlas { get; set; }

        public string spritePrefix { get; set; }

        public int minValue { get; set; }

        public int maxValue { get; set; }

        public ANIM_PLAYBACK_MODE playbackType { get; set; }

        public float frameSeconds { get; set; }
    }
}
