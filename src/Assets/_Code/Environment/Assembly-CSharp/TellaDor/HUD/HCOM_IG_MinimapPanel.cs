/*
 * Hands the minimap descriptor to the injected minimap service, either immediately or once the
 * service reports ready. When shown, it stretches the minimap canvas to fill its parent.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_MinimapPanel : AbstractHComponent
    {
        #region injectable vars

        [Inject]
        protected IMiniMapService _minimapService;

        #endregion

        #region member vars

        /// <summary>
        /// Set by an "as" cast in InitializeComponent; it is used both for the service config and
        /// for the canvas lookup in ShowComponent.
        /// </summary>
        HDES_IG_MinimapPanel minimapDescriptor;

        #endregion

        /// <summary>
        /// Call at Startup, after the registration on zenject container
        /// </summary>
        /// <param name="screen"></param>
        /// <param name="descriptor"></param>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            minimapDescriptor = descriptor as HDES_IG_MinimapPanel;

            if (_minimapService.IsServiceReady)
            {
                _minimapService.SetMinimapConfig(minimapDescriptor);
            }
            else
            {
                _minimapService.OnServiceReady += OnMiniMapServiceReady;
            }
        }

        /// <summary>
        /// Call at Startup when the screen want to show his components
        /// </summary>
        /// <param name="screenData"></param>
        public override void ShowComponent(object screenData)
        {
            // Anchors spanning 0 to 1 with zero size delta and position make the rect fill its
            // parent exactly, at unit scale.
            RectTransform rectT = minimapDescriptor.miniMapCanvas.gameObject.GetComponent<RectTransform>();
            if (rectT != null)
            {
                rectT.anchorMax = Vector2.one;
                rectT.anchorMin = Vector2.zero;
                rectT.sizeDelta = Vector2.zero;
                rectT.localPosition = Vector3.zero;
                rectT.localScale = Vector3.one;
                rectT.anchoredPosition = Vector2.zero;
            }
        }

        void OnMiniMapServiceReady(IService service)
        {
            // Unsubscribes before configuring so the config is applied once, even if the service
            // raises ready again.
            _minimapService.OnServiceReady -= OnMiniMapServiceReady;

            _minimapService.SetMinimapConfig(minimapDescriptor);
        }
    }
}
