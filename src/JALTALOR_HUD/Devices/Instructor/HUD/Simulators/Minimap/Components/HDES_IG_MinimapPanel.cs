/*
 * References a minimap's background, root panel and drag area objects, plus the Canvas it draws
 * on, all listed in one foldout.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_IG_MinimapPanel : AbstractHComponentDescriptor
    {
        [FoldoutGroup("Main Elements", true), ShowInInspector] public GameObject Background;
        [FoldoutGroup("Main Elements", false), ShowInInspector] public GameObject RootPanel;
        [FoldoutGroup("Main Elements", true), ShowInInspector] public GameObject DragArea;
        [FoldoutGroup("Main Elements", true), ShowInInspector] public Canvas miniMapCanvas;
    }
}
