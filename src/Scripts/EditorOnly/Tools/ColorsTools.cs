/*
 * Supplies the editor's colours as static properties, and each getter chooses between two fixed
 * palettes by calling Application.HasProLicense() on every read, so the result follows the license
 * state at the moment of use. Static field initializers run in textual order before any static
 * member is first used, so the pro fields declared below the properties are already set when a
 * getter returns them. Only three pairs differ between the palettes: header table, button and
 * modifier panel.
 */
using UnityEngine;

/// <summary>
/// Colors tools
/// </summary>
public class ColorsTools
{
    private static readonly Color greyHeaderColor = new Color(0.2f, 0.2f, 0.2f);
    private static readonly Color greyHeaderTableColor = new Color(0.61f, 0.61f, 0.61f);

    private static readonly Color redColor = new Color(0.73f, 0.43f, 0.43f);
    private static readonly Color yellowColor = new Color(0.72f, 0.70f, 0.50f);
    private static readonly Color greenColor = new Color(0.53f, 0.60f, 0.52f);

    private static readonly Color buttonColor = new Color(0.79f, 0.79f, 0.79f);

    private static readonly Color modifierPanel = new Color(0.8f, 0.8f, 0.8f);

    private static readonly Color selectedDaytime = new Color(0.57f, 0.56f, 0.36f);
    private static readonly Color unselectedDaytime = new Color(0.4f, 0.4f, 0.4f);

    public static Color GreyHeaderColor
    {
        get
        {
            // The license check runs on each access and is not cached, so callers that read a
            // colour in a loop repeat the check each time.
            return UnityEngine.Application.HasProLicense() ? proGreyHeaderColor : greyHeaderColor;
        }
    }

    public static Color GreyHeaderTableColor
    {
        get
        {
            return UnityEngine.Application.HasProLicense() ? proGreyHeaderTableColor : greyHeaderTableColor;
        }
    }

    public static Color RedColor
    {
        get
        {
            return UnityEngine.Application.HasProLicense() ? proRedColor : redColor;
        }
    }

    public static Color YellowColor
    {
        get
        {
            return UnityEngine.Application.HasProLicense() ? proYellowColor : yellowColor;
        }
    }

    public static Color GreenColor
    {
        get
        {
            return UnityEngine.Application.HasProLicense() ? proGreenColor : greenColor;
        }
    }

    public static Color ButtonColor
    {
        get
        {
            return UnityEngine.Application.HasProLicense() ? proButtonColor : buttonColor;
        }
    }

    public static Color ModifierPanel
    {
        get
        {
            return UnityEngine.Application.HasProLicense() ? proModifierPanel : modifierPanel;
        }
    }

    public static Color SelectedDaytime
    {
        get
        {
            return UnityEngine.Application.HasProLicense() ? proSelectedDaytime : selectedDaytime;
        }
    }

    public static Color UnselectedDaytime
    {
        get
        {
            return UnityEngine.Application.HasProLicense() ? proUnselectedDaytime : unselectedDaytime;
        }
    }


    /// <summary>
    /// This is equal to greyHeaderColor, as are the red, yellow, green and daytime pairs, so for
    /// those colours the license branch returns the same value either way.
    /// </summary>
    private static readonly Color proGreyHeaderColor = new Color(0.2f, 0.2f, 0.2f);
    /// <summary>
    /// This is darker than the 0.61 grey used without a pro license.
    /// </summary>
    private static readonly Color proGreyHeaderTableColor = new Color(0.41f, 0.41f, 0.41f);

    private static readonly Color proRedColor = new Color(0.73f, 0.43f, 0.43f);
    private static readonly Color proYellowColor = new Color(0.72f, 0.70f, 0.50f);
    private static readonly Color proGreenColor = new Color(0.53f, 0.60f, 0.52f);

    private static readonly Color proButtonColor = new Color(0.69f, 0.69f, 0.69f);

    /// <summary>
    /// This is 0.35 grey, against 0.8 without a pro license, which is the largest gap between the
    /// two palettes.
    /// </summary>
    private static readonly Color proModifierPanel = new Color(0.35f, 0.35f, 0.35f);

    private static readonly Color proSelectedDaytime = new Color(0.57f, 0.56f, 0.36f);
    private static readonly Color proUnselectedDaytime = new Color(0.4f, 0.4f, 0.4f);
}
