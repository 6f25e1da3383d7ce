/*
 * Base for HUD screens that build their behaviour at show time from descriptor components in their
 * own hierarchy. InitializeScreen caches the active AbstractHComponentDescriptor components under
 * the screen. For VR screens, and only when the optional camera service is bound, it also points
 * the first canvas at the VR HUD camera. ShowScreen must come after InitializeScreen because it
 * walks that cache: for each descriptor it looks up handler type names in the injected
 * descriptorsToComponents map, adds those handlers through the Zenject container and shows them
 * with the screen data. Components enter a name-keyed registry through RegisterComponent, which
 * HideScreen, ShowComponent and HideComponent read, while GoBack and GoFront dim or restore the
 * screen and its selection.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using TellaDor.Services;
using TellaDor.Log;
using UnityEngine.EventSystems;

namespace TellaDor
{
    namespace HUD
    {
        public abstract class AbstractHScreen : MonoBehaviour, IHScreen, IScreenHasSelectableObject, IStackable
        {
            protected IExtendedLogger logger;

            /// <summary>
            /// Tag passed to the logger for the errors this class reports; subclasses that log
            /// through it use this same text.
            /// </summary>
            protected readonly string logTag = "AbstractHScreen";
            [Inject]
            protected IGUIService _GUIService;
            [Inject]
            protected DiContainer container = null;
            /// <summary>
            /// Optional binding: when no IAWSCameraService is bound this stays null and
            /// InitializeScreen skips the VR canvas setup entirely.
            /// </summary>
            [InjectOptional]
            private IAWSCameraService cameraService;
            /// <summary>
            /// Source of the screen layout that GetMonitorIndexForThisScreen searches for the
            /// centre display.
            /// </summary>
            [Inject]
            private IGlobalCameraService _cameraService;
            /// <summary>
            /// Maps a descriptor's namespace-qualified type name, as GetType().ToString() produces
            /// it, to a comma-separated list of handler type names.
            /// </summary>
            [Inject(Id = "descriptorsToComponents")]
            protected Dictionary<string, string> DescriptorToComponent = null;

            /// <summary>
            /// Keyed by the registering component's GameObject name; stays null until the first
            /// RegisterComponent call.
            /// </summary>
            protected Dictionary<string, IHComponent> _ComponentsRegistry = null;
            protected AbstractHComponentDescriptor[] _ComponentsDescriptors = null;

            [SerializeField]
            protected bool _DebugMode = false;
            /// <summary>
            /// When true, ShowScreen reuses handlers already present in the hierarchy and
            /// HideScreen leaves components shown.
            /// </summary>
            [SerializeField]
            protected bool _StaticScreen = false;

            /// <summary>
            /// Backing field for lastSelectedObject; the getter falls back to firstSelectableObject
            /// while this is unset or destroyed.
            /// </summary>
            private GameObject m_lastSelectedObject;

            [SerializeField]
            protected GameObject m_defaultSelectedObjectInScreen;
            protected GameObject m_lastSelectedObjectInScreen;

            /// <summary>
            /// Data from the latest ShowScreen, kept for subclasses that show components later than
            /// ShowScreen itself.
            /// </summary>
            protected object screenData;

            public abstract bool MustShowMonitorBackground();
            public abstract string GetMaterialBackgroundName();

            #region IHScreen
            /// <summary>
            /// Protected and non-virtual Unity message: a subclass that declares its own Awake
            /// replaces this one for Unity and must call it, or logger stays null and ShowScreen's
            /// error path fails.
            /// </summary>
            protected void Awake()
            {
                logger = LogManager.Instance.GetLogger();
            }

            public bool DebugMode
            {
                get
                {
                    return _DebugMode;
                }
                set
                {
                    _DebugMode = value;
                }
            }

            public virtual bool IsVRScreen
            {
                get
                {
                    return false;
                }
            }

            public bool StaticScreen
            {
                get
                {
                    return _StaticScreen;
                }
                set
                {
                    _StaticScreen = value;
                }
            }

            public GameObject firstSelectableObject { get; set; }

            public GameObject lastSelectedObject
            {
                get
                {
                    // Unity's bool conversion treats a destroyed GameObject as false, so a
                    // selection that was destroyed falls back to firstSelectableObject.
                    if (this.m_lastSelectedObject)
                    {
                        return m_lastSelectedObject;
                    }

                    return firstSelectableObject;
                }
                set
                {
                    this.m_lastSelectedObject = value;
                }
            }


            public virtual GameObject defaultSelectedObjectInScreen
            {
                get { return this.m_defaultSelectedObjectInScreen; }
                set
                {
                    m_defaultSelectedObjectInScreen = value;
                }
            }

            public virtual GameObject lastSelectedObjectInScreen
            {
                get { return this.m_lastSelectedObjectInScreen; }
            }

            protected List<IHComponent> components
            {
                // A new list copied from the registry on every read, or null while nothing has
                // registered.
                get { return _ComponentsRegistry == null ? null : _ComponentsRegistry.Values.ToList(); }
            }

            /// <summary>
            /// Virtual so a subclass can return another pivot; ProxyScreen.Positionate parents VR
            /// screens under the object returned here.
            /// </summary>
            public virtual Transform GetRootPivot()
            {
                return this.transform;
            }

            public virtual void InitializeScreen()
            {
                // GetComponentsInChildren skips inactive children, so descriptors on objects that
                // are disabled at this point never get handlers in ShowScreen.
                _ComponentsDescriptors = this.transform.GetComponentsInChildren<AbstractHComponentDescriptor>();
                if (cameraService != null)
                {
                    // Only VR screens are retargeted, and only the first Canvas found under the
                    // screen is touched.
                    if (IsVRScreen)
                    {
                        Canvas canvas = GetComponentInChildren<Canvas>();
                        if (canvas != null)
                        {
                            // When the main logic camera doesn't implement
                            // IVRLogicCameraExtension, worldCamera keeps whatever camera the
                            // canvas already had.
                            IVRLogicCameraExtension vrExtension = cameraService.MainLogicCamera as IVRLogicCameraExtension;
                            if (vrExtension != null)
                            {
                                canvas.worldCamera = vrExtension.VRHudCamera;
                            }
                            // Passes the canvas camera's transform and this screen's transform to
                            // TransformUtils; canvas.worldCamera must be set by this point, or
                            // reading its transform fails.
                            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(canvas.worldCamera.transform, this.transform);
                        }
                    }
                }
            }

            /// <summary>
            /// Example: a descriptor of type X.D mapped to "X.H1, X.H2" gets two handlers, H1 and
            /// then H2, both added to the descriptor's own GameObject.
            /// </summary>
            public virtual void ShowScreen(object screenData)
            {
                this.screenData = screenData;
                List<AbstractHComponent> createdComponents = new List<AbstractHComponent>();

                // Throws if InitializeScreen hasn't filled _ComponentsDescriptors yet.
                for (int i = 0; i < _ComponentsDescriptors.Length; ++i)
                {
                    AbstractHComponentDescriptor currentDescriptor = _ComponentsDescriptors[i];
                    string currentType = currentDescriptor.GetType().ToString();
                    string handlerName;

                    if (DescriptorToComponent.TryGetValue(currentType, out handlerName))
                    {
                        bool componentAdded = false;
                        // Entries are split on commas and trimmed, so no single handler name may
                        // contain a comma.
                        string[] handlers = handlerName.Split(new char[] { ',' });
                        for (int j = 0; j < handlers.Length; ++j)
                        {
                            // Type.GetType resolves a bare namespace-qualified name only in the
                            // calling assembly or the core library.
                            System.Type handlerType = System.Type.GetType(handlers[j].Trim());

                            if (this.StaticScreen)
                            {
                                // On a static screen, a handler of this type anywhere under the
                                // screen ends the list for this descriptor: later handlers are
                                // skipped and the GameObject isn't injected again, though handlers
                                // earlier in the list were still added.
                                if (ObjectUtil.IsNotNull(this.GetComponentInChildren(handlerType)))
                                {
                                    componentAdded = true;
                                    break;
                                }
                            }

                            // The container creates the component on the descriptor's GameObject
                            // and injects it; InitializeComponent then hands it this screen and
                            // its descriptor.
                            IHComponent currentHandler = (IHComponent)container.InstantiateComponent(handlerType, currentDescriptor.gameObject);
                            currentHandler.InitializeComponent(this, currentDescriptor);
                            createdComponents.Add((AbstractHComponent)currentHandler);
                        }

                        // Runs for every mapped descriptor unless the static-screen check above
                        // stopped it early.
                        if (!componentAdded)
                        {
                            container.InjectGameObject(currentDescriptor.gameObject, true);
                        }
                    }
                    else
                    {
                        // Descriptors with no map entry are logged and skipped; the rest of the
                        // screen still builds.
                        logger.LogError(logTag, "Handler doesn't exists for descriptor [" + currentType + "]");
                    }
                }

                // Showing waits until every descriptor is processed, so all handlers are
                // initialized before any of them receives the screen data.
                foreach (AbstractHComponent component in createdComponents)
                {
                    component.ShowComponent(screenData);
                }
            }

            public virtual void HideScreen()
            {
                // Static screens keep their components shown; components that never registered are
                // left alone.
                if (this.components != null && !StaticScreen)
                {
                    foreach (IHComponent component in components)
                    {
                        component.HideComponent();
                    }
                }
            }

            public virtual void GoBack()
            {
                // Only a CanvasGroup on the screen's root object is used; without one, GoBack
                // changes nothing.
                CanvasGroup screenCGR = this.gameObject.GetComponent<CanvasGroup>();
                if (screenCGR != null)
                {
                    // Half transparent and ignoring both input and raycasts while another screen
                    // is in front.
                    screenCGR.alpha = 0.5f;
                    screenCGR.interactable = false;
                    screenCGR.blocksRaycasts = false;
                }
            }

            public virtual void GoFront()
            {
                CanvasGroup screenCGR = this.gameObject.GetComponent<CanvasGroup>();
                if (screenCGR != null)
                {
                    screenCGR.alpha = 1;
                    screenCGR.interactable = true;
                    screenCGR.blocksRaycasts = true;
                }

                // Focus goes to the last selected object, or to firstSelectableObject through that
                // property's fallback, and otherwise to the default object set in the Inspector.
                if (lastSelectedObject != null)
                {
                    EventSystem.current.SetSelectedGameObject(lastSelectedObject);
                }
                else
                {
                    EventSystem.current.SetSelectedGameObject(defaultSelectedObjectInScreen);
                }
            }

            /// <summary>
            /// Looks the component up by its GameObject name and ignores unknown ids; the registry
            /// must already exist, so some component must have registered first.
            /// </summary>
            public void ShowComponent(string id)
            {
                if (_ComponentsRegistry.ContainsKey(id))
                {
                    _ComponentsRegistry[id].ShowComponent();
                }
            }

            public void HideComponent(string id)
            {
                if (_ComponentsRegistry.ContainsKey(id))
                {
                    _ComponentsRegistry[id].HideComponent();
                }
            }

            [System.Obsolete]
            public virtual bool MustShowStudentInfo()
            {
                return false;
            }

            public virtual void RegisterComponent(IHComponent component)
            {
                if (_ComponentsRegistry == null)
                {
                    _ComponentsRegistry = new Dictionary<string, IHComponent>();
                }
                // The key is the GameObject name, so a second component on a same-named object
                // replaces the first; the cast requires an AbstractHComponent.
                _ComponentsRegistry[((AbstractHComponent)component).name] = component;
            }

            public virtual int GetMonitorIndexForThisScreen()
            {
                // Returns the displayIndex of the first configuration positioned Center. Example:
                // entries [Left with index 2, Center with index 0] give 0; with no centre entry
                // the result is 1.
                ScreenConfiguration[] screens = _cameraService.GetScreensConfig().screens.ToArray();
                for (int i = 0; i < screens.Length; ++i)
                {
                    ScreenConfiguration sc = screens[i];
                    if (sc.screenPosition == ScreenConfiguration.ScreenPosition.Center)
                    {
                        return sc.displayIndex;
                    } 
                }
                return 1;
            }
            #endregion
        }
    }
}
