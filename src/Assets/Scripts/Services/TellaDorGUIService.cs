/*
 * Base GUI service that turns the state machine's initialization outcome into ready or failed
 * events. It forwards GUI messages to the event hub and sets logos on every monitor except the
 * main one. It also builds the atlas registry from XML: each atlas node gets a ProxyAtlas of a
 * configurable implementation, which is registered and then pre-cached.
 */
using System;
using System.Xml;
using TellaDor.Exceptions;
using TellaDor.Factories;
using TellaDor.GUI.Notification;
using TellaDor.GUI.PO;
using TellaDor.HUD;
using TellaDor.Log;
using Zenject;

using UnityEngine;
using TellaDor;
using TellaDor.Common;
using TellaDor.GUI;
using UnityEngine.SceneManagement;

namespace TellaDor.Services
{
    public abstract class TellaDorGUIService : AbstractStateMachineGUIService
    {
        public static Color DefaultBlue = new Color(0.0f, 0.670588255f, 1.0f, 1.0f);

        #region Injections

        [Inject]
        protected IPOFactory _poFactory;

        #endregion

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public abstract string GetSplashScreenName();

        /// <summary>
        /// Only success sets _IsServiceReady. On failure the flag is left as it was, and the codes
        /// pass unchanged to OnServiceFailed.
        /// </summary>
        protected override void InitializationCallback(bool result, int groupCode, int errorCode, string resultMessage)
        {
            if (result)
            {
                _IsServiceReady = true;

                if (OnServiceReady != null)
                {
                    OnServiceReady(this);
                }
            }
            else
            {
                if (OnServiceFailed != null)
                {
                    OnServiceFailed(this, groupCode, errorCode, resultMessage);
                }
            }
        }

        public override GameObject GetUIRoot()
        {
            return gameObject;
        }

        public override void NotifyEventMessage(IGUIServiceMessage guiMessage)
        {
            _eventHUB.Publish(guiMessage);
        }

        public override void SMKOnDisable()
        {
            // Unused assets are unloaded first, so the forced collection runs after they are
            // released.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        public override void Dispose()
        {

        }

        public void CreateSplashScreen(Sprite logoTex)
        {
            ChangeScreen(GetSplashScreenName());
        }

        public void SetMonitorsLogo(Sprite logoTex)
        {
            foreach (HUDMonitor monitor in Monitors)
            {
                // The main monitor is skipped, so its logo is left unchanged.
                if (m_MainMonitor != monitor)
                {
                    monitor.setLogo(logoTex);
                }
            }
        }

        public void GetLogo()
        {
        }

        public override void CreateAtlasCache(XmlNodeList atlases)
        {
            // This is the fallback implementation name for atlas nodes that lack an "impl"
            // attribute.
            string atlasImpl = this.Configuration.GetStrValue("Configuration_ProxyAtlasImpl");

            if (string.IsNullOrEmpty(atlasImpl))
            {
                // Without a fallback the whole build aborts with group 0, code 1001, before any
                // atlas is created.
                throw new SMKException(0, 1001, "ProxyAtlas implementation not defined in Configuration");
            }

            for (int i = 0; i < atlases.Count; i++)
            {
                XmlNode atlas = atlases.Item(i);
                string impl = atlasImpl;

                if (atlas.Attributes["impl"] != null)
                {
                    impl = atlas.Attributes["impl"].Value;
                }

                ProxyAtlas atlasDesc = _poFactory.Instantiate<ProxyAtlas>(impl);
                // The "prefab", "fromBundles" and "id" attributes are read without null checks, so
                // a node missing one throws. For example, prefab="Icons" with id="icons" gives
                // atlasName "Icons.asset" under the registry key "icons.asset".
                atlasDesc.atlasName = atlas.Attributes["prefab"].Value + ".asset";
                // A case-insensitive match, so "TRUE" also enables bundles, while any other text
                // means false.
                atlasDesc.fromBundles = string.Equals(atlas.Attributes["fromBundles"].Value, "true", StringComparison.InvariantCultureIgnoreCase);
                atlasRegistry.Add(atlas.Attributes["id"].Value + ".asset", atlasDesc);

                // Pre-caching runs after registration, so the atlas is already findable by its key
                // while it caches.
                atlasDesc.PreCache();
            }
        }
    }
}
