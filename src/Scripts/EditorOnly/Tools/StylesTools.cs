/*
 * Holds style keys as static string fields, each value spelled exactly like its field name, so
 * code can share one set of names instead of repeating literals. These are static readonly rather
 * than const, so the strings are read at runtime from this class and are not copied into the
 * compiled code of callers.
 */
using UnityEngine;

public class StylesTools
{
    public static readonly string labelSubtitle = "labelSubtitle";
    public static readonly string labelModifierTitle = "labelModifierTitle";
    public static readonly string enumLabel = "enumLabel";

    public static readonly string labelHeader = "labelHeader";
    public static readonly string labelTable = "labelTable";

    public static readonly string labelModifiersPanels = "labelModifiersPanels";

    public static readonly string labelDaytimeSelected = "labelDaytimeSelected";
    public static readonly string labelDaytimeUnselected = "labelDaytimeUnselected";

    public static readonly string labelValid = "labelValid";
    public static readonly string labelInvalid = "labelInvalid";

    /// <summary>
    /// Each value here matches its field name letter for letter, so renaming a field without also
    /// changing its string breaks that match.
    /// </summary>
    public static readonly string buttonV = "buttonV";
    public static readonly string buttonX = "buttonX";
    public static readonly string buttonSave = "buttonSave";
    public static readonly string buttonOptions = "buttonOptions";
    public static readonly string buttonOptionsModifier = "buttonOptionsModifier";
    public static readonly string buttonNewLoad = "buttonNewLoad";
    public static readonly string buttonDefault = "buttonDefault";

    public static readonly string enumPopup = "enumPopup";

    public static readonly string boxModifier = "boxModifier";
    public static readonly string boxModifiersPanels = "boxModifiersPanels";

    /// <summary>
    /// These four button keys are separate entries, so a caller must pick one key per button rather
    /// than combine them.
    /// </summary>
    public static readonly string unchargedModifierButton = "unchargedModifierButton";
    public static readonly string chargedModifierButton = "chargedModifierButton";
    public static readonly string modifiedModifierButton = "modifiedModifierButton";
    public static readonly string selectedModifierButton = "selectedModifierButton";
}
