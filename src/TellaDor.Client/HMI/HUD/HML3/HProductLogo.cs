/*
 * Fills the required Image with the product logo sprite from the HUD product atlas. On injection
 * it requests the atlas right away if the bundle service is ready, or else waits for that
 * service's ready event. The atlas request passes HandleOnAtlasReady as a callback, which stores
 * the loaded atlas and calls Apply. Apply assigns the sprite named by the configured product logo
 * file name.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Configuration;
using Zenject;
using TellaDor.Services;
using System.Collections.Generic;

namespace TellaDor.HUD
{
    [RequireComponent(typeof(Image))]
    public class HProductLogo : AbstractHComponent
    {
        private IConfiguration _configuration;

        private IBundleService _bundleService;
        private Atlas atlas;

        [Inject]
        private void Configure(IConfiguration _configuration, 
                                IGUIService _guiService,
                                IBundleService _bundleService) {

            this._configuration = _configuration;
            this._bundleService = _bundleService;

            if (_bundleService.IsServiceReady) {
                // atlas holds whatever GetAtlas returns until the callback replaces it with the
                // loaded object.
                atlas = _guiService.GetAtlas("HUD_ProductAtlas.asset", new System.Action<UnityEngine.Object>(HandleOnAtlasReady));
            }
            else {
                _bundleService.OnServiceReady += OnServiceReady;
            }
        }

        private void OnServiceReady(IService service)
        {
            atlas = _guiService.GetAtlas("HUD_ProductAtlas.asset", new System.Action<UnityEngine.Object>(HandleOnAtlasReady));
            // Apply runs at once with the returned atlas. The handler then removes itself, so this
            // path runs a single time.
            Apply();
            _bundleService.OnServiceReady -= OnServiceReady;
        }

        private void HandleOnAtlasReady(UnityEngine.Object _atlas)
		{
			atlas = (Atlas)_atlas;
			Apply ();
		}

        private void Apply()
        {
            try
            {
                // Nothing is assigned while the atlas or the logo file name is missing; a later
                // callback can still apply it.
                if (atlas != null && _configuration.ProductModel.ProductLogoFileName != null)
                {
                    atlas.AssignSprite(GetComponent<Image>(), _configuration.ProductModel.ProductLogoFileName);
                }
            }
            catch (KeyNotFoundException e)
            {
                // A KeyNotFoundException from reading the logo name or assigning the sprite is
                // logged here and not rethrown.
                logger.LogError (typeof(IConfiguration).ToString (), "Product without label for logo. " + e);
            }
        }

        /// <summary>
        /// Intentionally empty: the logo is set only through the atlas path.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
        }
    }
}
