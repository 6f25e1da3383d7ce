/*
 * Composite screen that presents several prefab screens as one IHScreen. It is built with the GUI
 * service and a list of prefab names, and it creates each screen lazily through CreateScreen,
 * keeping those that succeed keyed by prefab name. Lifecycle, component and registration calls fan
 * out over the prefab list in order, creating any screen still missing. Selection and background
 * queries delegate to defaultScreen, message calls go to the screens that implement
 * ICanShowMessages, and Positionate places each screen on its monitor or under its VR pivot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TellaDor.Services;
using TellaDor.Log;
using UnityEngine.EventSystems;

namespace TellaDor
{
    namespace HUD
    {
        public class ProxyScreen : IHScreen, IScreenHasSelectableObject, IStackable, ICanShowMessages
        {
            /// <summary>
            /// Fetched in the field initializer, so the logger comes from LogManager at
            /// construction time.
            /// </summary>
            private IExtendedLogger logger = LogManager.Instance.GetLogger();
            private readonly string logTag = typeof(ProxyScreen).ToString();

            /// <summary>
            /// Holds only screens whose instance came back active and passed InitializeScreen.
            /// </summary>
            public Dictionary<string, AbstractHScreen> m_screens;          
            /// <summary>
            /// The subset of created screens that implement ICanShowMessages, in creation order.
            /// </summary>
            private readonly List<ICanShowMessages> canShowMessageScreens;
            private readonly IGUIService _guiManager;
            private readonly string[] _prefabsNames;

            public bool DebugMode { get; set; }

            /// <summary>
            /// Getter-only and never assigned here, so it always reads false.
            /// </summary>
            public bool IsVRScreen
            {
                get;
            }

            /// <summary>
            /// Stored only; the value is not passed on to the child screens.
            /// </summary>
            public bool StaticScreen
            {
                get;
                set;
            }

            public GameObject firstSelectableObject
            {
                get
                {
                    return defaultScreen.firstSelectableObject;
                }
                set
                {
                    // The setter is rejected: selection is owned by the child screens.
                    throw new System.NotSupportedException();
                }
            }

            public GameObject lastSelectedObject
            {
                get
                {
                    return defaultScreen.lastSelectedObject;
                }
                set
                {
                    throw new System.NotSupportedException();
                }
            }

            public GameObject defaultSelectedObjectInScreen
            {
                get
                {
                    return defaultScreen.defaultSelectedObjectInScreen;
                }
            }

            public AbstractHScreen defaultScreen
            {
                // The first entry in m_screens' enumeration; with no screen created yet, indexing
                // the empty array throws.
                get { return screens[0]; }
            }


            public AbstractHScreen[] screens
            {
                // Builds a new array on every read.
                get { return m_screens.Values.ToArray(); }
            }

            public ProxyScreen(IGUIService guiManager, string[] prefabsNames)
            {
                _guiManager = guiManager;
                _prefabsNames = prefabsNames;
                m_screens = new Dictionary<string, AbstractHScreen>(prefabsNames.Length);
                canShowMessageScreens = new List<ICanShowMessages>(prefabsNames.Length);
            }

            /// <summary>
            /// Screens that failed before are missing from m_screens, so each call tries to create
            /// them again.
            /// </summary>
            public virtual void InitializeScreen()
            {
                for (int i = 0; i < _prefabsNames.Length; ++i)
                {
                    if (!m_screens.ContainsKey(_prefabsNames[i]))
                    {
                        CreateScreen(_prefabsNames[i]);
                    }
                }
            }

            /// <summary>
            /// Shows each child screen in prefab order, then focuses the default screen's default
            /// object if it has one.
            /// </summary>
            public void ShowScreen(object screenData)
            {
                for (int i = 0; i < _prefabsNames.Length; ++i)
                {
                    // Creates and initializes the screen here if it doesn't exist yet.
                    AbstractHScreen screen = GetOrCreateScreen(i);
                    if (screen != null)
                    {
                        screen.ShowScreen(screenData);
                    }
                }

                if (defaultSelectedObjectInScreen != null)
                {
                    EventSystem.current.SetSelectedGameObject(defaultSelectedObjectInScreen);
                }
            }

            /// <summary>
            /// Returns null when creation fails, and callers skip that entry.
            /// </summary>
            private AbstractHScreen GetOrCreateScreen(int i)
            {
                AbstractHScreen screen;
                string screenName = _prefabsNames[i];

                if (!m_screens.ContainsKey(screenName))
                {
                    screen = CreateScreen(screenName);
                }
                else
                {
                    screen = m_screens[screenName];
                }

                return screen;
            }

            public void HideScreen()
            {
                for (int i = 0; i < _prefabsNames.Length; ++i)
                {
                    AbstractHScreen screen = GetOrCreateScreen(i);
                    if (screen != null)
                    {
                        screen.HideScreen();
                    }
                }
            }

            /// <summary>
            /// Every child screen is dimmed and blocked from input, not just the default one.
            /// </summary>
            public void GoBack()
            {
                for (int i = 0; i < _prefabsNames.Length; ++i)
                {
                    AbstractHScreen screen = GetOrCreateScreen(i);
                    if (screen != null)
                    {
                        screen.GoBack();
                    }
                }
            }

            public void GoFront()
            {
                for (int i = 0; i < _prefabsNames.Length; ++i)
                {
                    AbstractHScreen screen = GetOrCreateScreen(i);
                    if (screen != null)
                    {
                        screen.GoFront();
                    }
                }
            }

            public void ShowComponent(string id)
            {
                for (int i = 0; i < _prefabsNames.Length; ++i)
                {
                    AbstractHScreen screen = GetOrCreateScreen(i);
                    if (screen != null)
                    {
                        screen.ShowComponent(id);
                    }
                }
            }

            public void HideComponent(string id)
            {
                for (int i = 0; i < _prefabsNames.Length; ++i)
                {
                    AbstractHScreen screen = GetOrCreateScreen(i);
                    if (screen != null)
                    {
                        screen.HideComponent(id);
                    }
                }
            }

            public bool MustShowMonitorBackground()
            {
                return defaultScreen.MustShowMonitorBackground();
            }

            public string GetMaterialBackgroundName()
            {
                return defaultScreen.GetMaterialBackgroundName();
            }

            /// <summary>
            /// The same component goes to every child screen, and each one keys it by its
            /// GameObject name.
            /// </summary>
            public void RegisterComponent(IHComponent component)
            {
                for (int i = 0; i < _prefabsNames.Length; ++i)
                {
                    AbstractHScreen screen = GetOrCreateScreen(i);
                    if (screen != null)
                    {
                        screen.RegisterComponent(component);
                    }
                }
            }

            [System.Obsolete("Usar ShowMessage(IHUDMessage)")]
            public void ShowMessage()
            {
                // The IHUDMessage overloads run CollectionUtils.RemoveAllNulls on the list first;
                // HideMessage skips that step.
                CollectionUtils.RemoveAllNulls(canShowMessageScreens);
                for (int i = 0; i < canShowMessageScreens.Count; i++)
                {
                    canShowMessageScreens[i].ShowMessage();
                }
            }

            [System.Obsolete("Usar ShowMessage(IHUDMessage)")]
            public void ShowMessage(string message)
            {
                CollectionUtils.RemoveAllNulls(canShowMessageScreens);
                for (int i = 0; i < canShowMessageScreens.Count; i++)
                {
                    canShowMessageScreens[i].ShowMessage(message);
                }
            }

            public void ShowMessage(IHUDMessage message)
            {
                CollectionUtils.RemoveAllNulls(canShowMessageScreens);
                for (int i = 0; i < canShowMessageScreens.Count; i++)
                {
                    canShowMessageScreens[i].ShowMessage(message);
                }
            }

            public void HideMessage()
            {
                for (int i = 0; i < canShowMessageScreens.Count; i++)
                {
                    canShowMessageScreens[i].HideMessage();
                }
            }

            /// <summary>
            /// Keeps an instance only when it is active. An inactive one is destroyed and yields
            /// null, and a root without AbstractHScreen makes InitializeScreen throw, which ends in
            /// the catch and is logged.
            /// </summary>
            private AbstractHScreen CreateScreen(string prefabName)
            {
                AbstractHScreen screen = null;
                try
                {
                    GameObject instance = _guiManager.CreateScreen(prefabName);
                    if (instance != null && instance.activeSelf)
                    {
                        screen = instance.GetComponent<AbstractHScreen>();
                        // Initialization runs before the screen is added to the map, so any later
                        // ShowScreen finds its descriptors cached.
                        screen.InitializeScreen();
                        // Dictionary.Add throws on a duplicate key; both callers check ContainsKey
                        // first.
                        m_screens.Add(prefabName, screen);

                        if (screen is ICanShowMessages)
                        {
                            canShowMessageScreens.Add((ICanShowMessages)screen);
                        }
                    }
                    else if (instance != null)
                    {
                        GameObject.Destroy(instance);
                    }
                }
                catch (System.Exception exp)
                {
                    logger.LogError(logTag, "Cannot create screen from prefab " + prefabName + " \n Error " + exp.Message);
                }

                return screen;
            }

            public int GetMonitorIndexForThisScreen()
            {
                // The composite has no monitor of its own; Positionate uses each child screen's
                // index instead.
                return -1;
            }

            public void Positionate(List<HUDMonitor> monitors)
            {
                foreach (var screen in this.m_screens.Values)
                {
                    if (screen != null)
                    {
                        if (!screen.IsVRScreen)
                        {
                            // Non-VR screens go to the monitor whose index the screen itself
                            // reports.
                            AbstractStateMachineGUIService.PositionateInMonitor(screen.transform, screen.GetMonitorIndexForThisScreen(), monitors);
                        }
                        else
                        {
                            SetVRPivot(screen.GetRootPivot().gameObject, screen.gameObject);
                        }
                    }
                }
            }

            private void SetVRPivot(GameObject vrPivot, GameObject instance)
            {
                // Assigning transform.parent keeps world values and changes local ones, so the
                // local position, rotation and scale are saved first and restored afterwards. The
                // screen keeps the same offset from its new parent that it had from the old one.
                Vector3 localPos = instance.transform.localPosition;
                Quaternion localRot = instance.transform.localRotation;
                Vector3 localScale = instance.transform.localScale;

                instance.transform.parent = vrPivot.transform;
                instance.transform.localPosition = localPos;
                instance.transform.localRotation = localRot;
                instance.transform.localScale = localScale;
            }
        }
    }
}
