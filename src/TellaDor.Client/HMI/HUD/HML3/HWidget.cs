/*
 * Abstract base for HUD widgets. Awake fetches the logger and caches any ScrollRect and Button on
 * the same GameObject. Locked maps onto that cached Button's interactable flag. Subclasses receive
 * their content through ApplyData and RefreshData.
 */
using TellaDor.Configuration;
using TellaDor.Log;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public abstract class HWidget : MonoBehaviour
    {
        protected readonly string logTag = "HWidget";

        protected IExtendedLogger logger;

        [Inject]
        protected IGUIService _guiService;

        /// <summary>
        /// With InjectOptional, Zenject leaves this null when no localization service is bound, and
        /// subclasses that call it then need one bound.
        /// </summary>
        [InjectOptional]
        protected ILocalizationService _localization;

        private Navigation _cachedKeyNavigation;
        private ScrollRect _cachedDragScrollView;
        private Button _cachedUIButton;

        public virtual IHScreen ContainerScreen { get; set; }
        public virtual AbstractHComponent ParentComponent { get; set; }
        public virtual object DataObject { get; set; }
        private bool _locked;

        /// <summary>
        /// The getter reads the cached Button without a null check, so it needs a Button on the
        /// object. IsInteractable also reports false when a parent CanvasGroup blocks interaction,
        /// so Locked can read true even if it was never set.
        /// </summary>
        public bool Locked
        {
            get
            {
                return !UIButtonComponent.IsInteractable();
            }
            set
            {
                // The value is stored even without a Button, but the getter does not read _locked.
                _locked = value;
                if (this.UIButtonComponent != null)
                {
                    this.UIButtonComponent.interactable = !_locked;
                }
            }
        }   
        

        /// <summary>
        /// Components are looked up once here, so a ScrollRect or Button added after Awake is not
        /// picked up.
        /// </summary>
        private void Awake()
        {
            // Assigning the active logger singleton
            logger = Singleton<LogManager>.Instance.GetLogger();

            // Drag Scroll View
            _cachedDragScrollView = gameObject.GetComponent<ScrollRect>();

            // Uibutton needed for locking the Ui
            _cachedUIButton = gameObject.GetComponent<Button>();
        }

        public ScrollRect UIDragScrollViewComponent
        {
            get
            {
                return _cachedDragScrollView;
            }
        }

        public Button UIButtonComponent
        {
            get
            {
                return _cachedUIButton;
            }
        }

        /// <summary>
        /// Only stores the value; nothing in this class applies it to a Selectable.
        /// </summary>
        public Navigation KeyNavegation
        {
            get
            {
                return _cachedKeyNavigation;
            }
            set
            {
                _cachedKeyNavigation = value;
            }
        }

        public abstract void ApplyData(object data);
        public abstract void RefreshData(object data);
    }
}
