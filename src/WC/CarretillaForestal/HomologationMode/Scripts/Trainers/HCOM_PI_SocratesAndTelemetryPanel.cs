/*
 * Switches a panel between an embedded web browser and a telemetry camera view, chosen by
 * SocratesToggle. InitializeComponent hooks the switch button to open and close a drop-down menu
 * and the toggle to re-apply the layout, then applies the layout once. Start finds the browser
 * pieces, loads the configured Socrates URL, and turns the keyboard input map off while the
 * browser UI reports the web as entered. It also disables the navigation bar while a download
 * popup is open. Update closes the open drop-down when the left mouse button is down anywhere
 * except over a MultiImageToggle.
 */
using TellaDor.Services;
using Zenject;
using ZenFulcrum.EmbeddedBrowser;
using TellaDor.Configuration;
using UnityEngine.EventSystems;
using UnityEngine;
using System.Collections.Generic;
using TellaDor.Services.Network.Messages;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_SocratesAndTelemetryPanel : AbstractHComponent
    {
        private HDES_PI_SocratesAndTelemetryPanel socratesAndTelemetryDescriptor;

        [Inject]
        private IContextService _contextService;

        [Inject]
        private IConfiguration _configuration;

        [Inject]
        private IInputMapService _inputMapService;

        /// <summary>
        /// Whether the switch menu is shown. It starts false, so InitializeComponent hides the
        /// menu, and only ShowSwitchMenu changes it.
        /// </summary>
        private bool dropDownMenu;

        private Browser browser;

        private SMKBrowserUI jaltalorBrowser;
        private BrowserPopup browserPopup;

        public override void ShowComponent(object screenData)
        {
        }

        /// <summary>
        /// ConfigurePanels runs here but ShowSocratesNavigationButtons does not, so the navigation
        /// buttons keep their scene state until the toggle first changes.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            socratesAndTelemetryDescriptor = (HDES_PI_SocratesAndTelemetryPanel)descriptor;

            socratesAndTelemetryDescriptor.SwitchButton.onClick.AddListener(ShowSwitchMenu);
            socratesAndTelemetryDescriptor.SocratesToggle.onValueChanged.AddListener(ShowSocratesMenu);
            socratesAndTelemetryDescriptor.SwitchMenu.SetActive(dropDownMenu);

            ConfigurePanels();
        }

        /// <summary>
        /// Each browser part is optional: a missing one is skipped and its events are never hooked.
        /// The popup is looked up on this GameObject only, while the browser parts are also
        /// searched in children.
        /// </summary>
        private void Start()
        {
            browser = GetComponentInChildren<Browser>();
            if (ObjectUtil.IsNotNull(browser))
            {
                browser.LoadURL(_configuration.ProductModel.ProductSocratesURL, true);
            }

            jaltalorBrowser = GetComponentInChildren<SMKBrowserUI>();
            if (ObjectUtil.IsNotNull(jaltalorBrowser))
            {
                jaltalorBrowser.EnterSocratesWeb += DisableKeyboardMap;
                jaltalorBrowser.ExitSocratesWeb += EnableKeyboardMap;
            }

            browserPopup = GetComponent<BrowserPopup>();
            if (ObjectUtil.IsNotNull(browserPopup))
            {
                browserPopup.OpenDownloadPopup += DisableNavigationBar;
                browserPopup.CloseDownloadPopup += EnableNavigationBar;
            }
        }

        private void EnableNavigationBar()
        {
            socratesAndTelemetryDescriptor.SwitchButton.interactable = true;
            socratesAndTelemetryDescriptor.BackNavigationButton.interactable = true;
            socratesAndTelemetryDescriptor.ForwardNavigationButton.interactable = true;
        }

        /// <summary>
        /// Runs while a download popup is open and locks the switch and both navigation buttons;
        /// EnableNavigationBar unlocks them when the popup closes.
        /// </summary>
        private void DisableNavigationBar()
        {
            socratesAndTelemetryDescriptor.SwitchButton.interactable = false;
            socratesAndTelemetryDescriptor.BackNavigationButton.interactable = false;
            socratesAndTelemetryDescriptor.ForwardNavigationButton.interactable = false;
        }

        private void DisableKeyboardMap()
        {
            _inputMapService.SetKeyboardMapEnabled(false);
        }

        private void EnableKeyboardMap()
        {
            _inputMapService.SetKeyboardMapEnabled(true);
        }

        private void ShowSwitchMenu()
        {
            dropDownMenu = !dropDownMenu;
            socratesAndTelemetryDescriptor.SwitchMenu.SetActive(dropDownMenu);
        }

        /// <summary>
        /// The state argument is unused, and the toggle's isOn is read instead. The final
        /// ShowSwitchMenu flips the menu flag, so a choice made from the open menu closes it: true
        /// becomes false and the menu hides.
        /// </summary>
        private void ShowSocratesMenu(bool state)
        {
            ConfigurePanels();
            ShowSocratesNavigationButtons(socratesAndTelemetryDescriptor.SocratesToggle.isOn);
            ShowSwitchMenu();
        }

        /// <summary>
        /// The browser group is hidden through its CanvasGroup (alpha 0, no input, no raycasts)
        /// rather than deactivated, while the telemetry group's GameObject is switched on and off.
        /// Leaving browser mode also hides the popup's download buttons.
        /// </summary>
        private void ConfigurePanels()
        {
            if (socratesAndTelemetryDescriptor.SocratesToggle.isOn)
            {
                socratesAndTelemetryDescriptor.TitleText.text = Localization.Get("Locution_0676");
                socratesAndTelemetryDescriptor.SocratesBrowserGroup.alpha = 1;
                socratesAndTelemetryDescriptor.SocratesBrowserGroup.interactable = true;
                socratesAndTelemetryDescriptor.SocratesBrowserGroup.blocksRaycasts = true;
                socratesAndTelemetryDescriptor.TelemetryCamGroup.gameObject.SetActive(false);
            }
            else
            {
                socratesAndTelemetryDescriptor.TitleText.text = Localization.Get("Locution_0677");
                socratesAndTelemetryDescriptor.SocratesBrowserGroup.alpha = 0;
                socratesAndTelemetryDescriptor.SocratesBrowserGroup.interactable = false;
                socratesAndTelemetryDescriptor.SocratesBrowserGroup.blocksRaycasts = false;
                socratesAndTelemetryDescriptor.TelemetryCamGroup.gameObject.SetActive(true);

                if (ObjectUtil.IsNotNull(browserPopup))
                {
                    browserPopup.HideDownloadButtons();
                }
            }
        }

        private void ShowSocratesNavigationButtons(bool enable)
        {
            socratesAndTelemetryDescriptor.BackNavigationButton.gameObject.SetActive(enable);
            socratesAndTelemetryDescriptor.ForwardNavigationButton.gameObject.SetActive(enable);
            socratesAndTelemetryDescriptor.NavigationSeparator.SetActive(enable);
        }


        /// <summary>
        /// The check runs on every frame the left button is held while the menu is open. After the
        /// first such frame closes the menu, dropDownMenu is false and the remaining frames do
        /// nothing.
        /// </summary>
        void Update()
        {
            if (UnityEngine.Input.GetMouseButton(0))
            {
                if (dropDownMenu)
                {
                    PointerEventData pointerData = new PointerEventData(EventSystem.current);
                    pointerData.position = UnityEngine.Input.mousePosition;
                    List<RaycastResult> results = new List<RaycastResult>();
                    EventSystem.current.RaycastAll(pointerData, results);

                    // A hit on any MultiImageToggle keeps the menu open, so clicks on such
                    // controls are left to their own handlers.
                    foreach (RaycastResult result in results)
                    {
                        if (ObjectUtil.IsNotNull(result.gameObject.GetComponent<MultiImageToggle>()))
                        {
                            return;
                        }
                    }

                    ShowSwitchMenu();
                }
            }
        }

        /// <summary>
        /// Removes the browser and popup handlers added in Start.
        /// </summary>
        private void OnDestroy()
        {
            if (ObjectUtil.IsNotNull(jaltalorBrowser))
            {
                jaltalorBrowser.EnterSocratesWeb -= DisableKeyboardMap;
                jaltalorBrowser.ExitSocratesWeb -= EnableKeyboardMap;
            }

            if (ObjectUtil.IsNotNull(browserPopup))
            {
                browserPopup.OpenDownloadPopup -= DisableNavigationBar;
                browserPopup.CloseDownloadPopup -= EnableNavigationBar;
            }
        }
    }
}
