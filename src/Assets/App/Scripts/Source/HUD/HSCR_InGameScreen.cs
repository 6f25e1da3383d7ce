/*
 * In-game HUD screen that adds a vehicle-specific panel on top of the standard descriptor build.
 * ShowScreen first lets the base create handlers for the screen's own descriptors. Then, when the
 * vehicle's static HUD data names an additional panel, it replaces any previous panel instance
 * with a fresh one and builds handlers for the descriptors on that panel's root. The serialized
 * _VRScreen flag decides whether the base sets up the VR canvas camera, and every message call
 * goes to the HCOM_IG_IndicationsPanel found under the screen.
 */
using System.Collections.Generic;
using Zenject;
using UnityEngine;
using VehicleDynamics;
using TellaDor.Services;
using TellaDor.Services.VR;

namespace TellaDor
{
    namespace HUD
    {
        public class HSCR_InGameScreen : AbstractHScreen, ICanShowMessages
        {
            [Inject]
            private IVehicleService vehicleService;

            [Inject]
            private IGlobalVRService _globalVrService;

            /// <summary>
            /// Drives IsVRScreen, so the base InitializeScreen attaches the canvas to the VR HUD
            /// camera only when this is set and the camera service is bound.
            /// </summary>
            [SerializeField]
            private bool _VRScreen = false;

            /// <summary>
            /// The panel created by the last ShowScreen; kept so the next call can destroy it,
            /// leaving at most one panel in use.
            /// </summary>
            private GameObject _additionalPanelInstance;

            public override bool MustShowMonitorBackground()
            {
                return false;
            }

            public override string GetMaterialBackgroundName()
            {
                return "mat_background_lines";
            }

            public override bool IsVRScreen
            {
                get
                {
                    return _VRScreen;
                }
            }

            public override void InitializeScreen()
            {
                base.InitializeScreen();
            }

            public override void ShowScreen(object screenData)
            {
                base.ShowScreen(screenData);

                List<AbstractHComponent> createdComponents = new List<AbstractHComponent>();

                // Without an additional panel in the vehicle's HUD data, ShowScreen adds nothing
                // beyond the base build.
                if (vehicleService.StaticInfo.HudData.AdditionalIGPanel != null)
                {
                    GameObject resource = vehicleService.StaticInfo.HudData.AdditionalIGPanel;
                    if (_additionalPanelInstance != null)
                    {
                        // Destroy takes effect at the end of the frame, so the old panel still
                        // exists while the new one is created.
                        Destroy(_additionalPanelInstance);
                    }
                    // Only the asset's name is passed, so the prefab is loaded again as a
                    // Resources path and must sit under a Resources folder with that name.
                    GameObject myinstancePanel = container.InstantiatePrefabResource(resource.name);
                    _additionalPanelInstance = myinstancePanel;

                    // Assigning transform.parent keeps the panel's world position, rotation and
                    // scale.
                    myinstancePanel.transform.parent = this.transform;
                    // GetComponents, not GetComponentsInChildren: only descriptors on the panel's
                    // root object count, and all of their handlers are added to that root.
                    AbstractHComponentDescriptor[] descriptors = myinstancePanel.GetComponents<AbstractHComponentDescriptor>();

                    for (int i = 0; i < descriptors.Length; ++i)
                    {
                        AbstractHComponentDescriptor currentDescriptor = descriptors[i];
                        string currentType = currentDescriptor.GetType().ToString();
                        string handlerName;

                        if (DescriptorToComponent.TryGetValue(currentType, out handlerName))
                        {
                            string[] handlers = handlerName.Split(new char[] { ',' });
                            for (int j = 0; j < handlers.Length; ++j)
                            {
                                System.Type handlerType = System.Type.GetType(handlers[j].Trim());
                                IHComponent currentHandler = (IHComponent)container.InstantiateComponent(handlerType, myinstancePanel);
                                currentHandler.InitializeComponent(this, currentDescriptor);

                                createdComponents.Add((AbstractHComponent)currentHandler);
                            }
                        }
                        else
                        {
                            logger.LogError(logTag, "Handler doesn't exists for descriptor [" + currentType + "]");
                        }
                    }

                    // Panel handlers are shown only after all of them are initialized, with the
                    // same screen data the base received.
                    foreach (AbstractHComponent component in createdComponents)
                    {
                        component.ShowComponent(screenData);
                    }
                }
            }

            private void SpawnInGameScreens(out GameObject inGameScreen, out GameObject inGameScreenVR)
            {
                inGameScreen = null;
                inGameScreenVR = null;

                // The selector returns 1 | 2 = 3, and (3 & 1) == 1 holds, so the InGameScreen
                // prefab is instantiated; inGameScreenVR stays null.
                int screenToInstantiate = SelectInGameScreensToInstantiate();

                if ((screenToInstantiate & 1) == 1)
                {
                    inGameScreen = container.InstantiatePrefabResource("InGameScreen");
                }
            }

            private int SelectInGameScreensToInstantiate() 
            {
                return 1 | 2;
            }

            public void ShowMessage()
            {
                // Chains down to the IHUDMessage overload: no text becomes an empty message.
                ShowMessage(string.Empty);
            }

            public void ShowMessage(string message)
            {
                // Wraps the text in IndicationMessageData with an empty second argument.
                ShowMessage(new IndicationMessageData(message, string.Empty));
            }

            public void ShowMessage(IHUDMessage message)
            {
                // Needs an active HCOM_IG_IndicationsPanel under the screen, since
                // GetComponentInChildren skips inactive ones and a null result fails here.
                this.GetComponentInChildren<HCOM_IG_IndicationsPanel>().ShowMessage(message);
            }

            public void HideMessage()
            {
                this.GetComponentInChildren<HCOM_IG_IndicationsPanel>().HideMessage();
            }
        }
    }
}
