using UnityEngine;
using Zenject;
using TellaDor.Services;
using TellaDor.Log;

namespace TellaDor
{
    namespace HUD
    {
        /// <summary>
        /// Logic of a part of a HUD screen: the screen makes it for a descriptor of its prefab (the references of
        /// the part), initializes it with both and shows it with the screen data.
        /// </summary>
        public abstract class AbstractHComponent : MonoBehaviour, IHComponent
        {
            protected IExtendedLogger logger = LogManager.Instance.GetLogger();

            [Inject]
            protected IGUIService _GUIService;

            protected IGUIService _guiService
            {
                get { return _GUIService; }
            }

            [InjectOptional]
            protected ILocalizationService Localization;

            private IHScreen _parentScreen;
            private IHComponentDescriptor _componentDescriptor;
            protected object _screenData;

            /// <summary>Widgets of the component that it drives itself (e.g. the digit buttons of a form).</summary>
            protected System.Collections.Generic.List<HWidget> hudElements = new System.Collections.Generic.List<HWidget>();

            public virtual string ComponentID
            {
                get { return GetType().ToString(); }
            }

            public IHScreen ParentScreen
            {
                get { return _parentScreen; }
            }

            public IGUIService GUIService
            {
                get { return _GUIService; }
            }

            public IHComponentDescriptor ComponentDescriptor
            {
                get { return _componentDescriptor; }
            }

            public object ScreenData
            {
                get { return _screenData; }
            }

            public virtual void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
            {
                _parentScreen = screen;
                _componentDescriptor = descriptor;
            }

            public virtual void ShowComponent()
            {
                ShowComponent(_screenData);
            }

            public virtual void ShowComponent(object screenData)
            {
                _screenData = screenData;
                gameObject.SetActive(true);
            }

            public virtual void HideComponent()
            {
                gameObject.SetActive(false);
            }
        }
    }
}
