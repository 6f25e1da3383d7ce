namespace TellaDor.Services
{
    /// <summary>
    /// Input action ids (Rewired actions, see RewiredActions) the rearview service reads.
    /// </summary>
    public enum InputActions
    {
        /// <summary>Selects the next mirror to adjust (Vehicle_ChangeRearview).</summary>
        NextRearview = 68,

        /// <summary>Horizontal adjustment of the selected mirror (Rearviews_HorizontalAdjustment).</summary>
        MoveRvHorizontal = 244,

        /// <summary>Vertical adjustment of the selected mirror (Rearviews_VerticalAdjustment).</summary>
        MoveRvVertical = 245,
    }
}
