/*
 * Instructor HUD screen on monitor 2 whose content is a panel prefab named by the remote vehicle's
 * static HUD data. The panel is built once, either straight from InitializeScreen when the remote
 * vehicle already exists, or from a one-shot OnRemoteVehicle handler when it arrives later.
 * ShowScreen only stores the screen data that the panel's handlers receive when they are shown.
 * The build mirrors the base ShowScreen: descriptor types are looked up in the injected map and
 * each named handler is added to the descriptor's own GameObject.
 */
using System.Collections.Generic;
using VehicleDynamics;
using Zenject;
using UnityEngine;

namespace TellaDor
{
    namespace HUD
    {
        public class HSCR_InstructorScreen : AbstractHScreen
        {
            [Inject]
            protected IVehicleService vehicleService;

            /// <summary>
            /// Set once the panel is built, so a later event or call to ShowPanel builds nothing
            /// more.
            /// </summary>
            private bool enabledPanel = false;

            public override int GetMonitorIndexForThisScreen()
            {
                return 2;
            }

            public override bool MustShowMonitorBackground()
            {
                return false;
            }

            public override string GetMaterialBackgroundName()
            {
                return "mat_background_lines";
            }

            public override void InitializeScreen()
            {
                base.InitializeScreen();
                // With no remote vehicle yet, building waits for the OnRemoteVehicle event.
                if (vehicleService.RemoteMotorVehicle == null)
                {
                    vehicleService.OnRemoteVehicle += OnRemoteVehicle;
                }
                else
                {
                    ShowPanel();
                }
            }

            private void OnRemoteVehicle()
            {
                // Unsubscribes before building, so the handler runs only once.
                vehicleService.OnRemoteVehicle -= OnRemoteVehicle;
                ShowPanel();
            }

            /// <summary>
            /// Doesn't call the base, so descriptors on the screen itself get no handlers. Panel
            /// handlers get whatever screenData holds when ShowPanel runs; when that happens inside
            /// InitializeScreen, no ShowScreen has stored data yet, so it is null.
            /// </summary>
            public override void ShowScreen(object screenData)
            {
                this.screenData = screenData;
            }

            private void ShowPanel()
            {
                if (!enabledPanel && ObjectUtil.IsNotNull(vehicleService) && ObjectUtil.IsNotNull(vehicleService.RemoteMotorVehicle))
                {
                    List<AbstractHComponent> createdComponents = new List<AbstractHComponent>();
                    // Read from RemoteStaticInfo, the remote vehicle's data, not the local
                    // vehicle's.
                    GameObject resource = vehicleService.RemoteStaticInfo.HudData.instructorEventsPanel;
                    
                    // Only the asset's name is passed, so the prefab must be loadable from
                    // Resources under that name.
                    GameObject instancePanel = container.InstantiatePrefabResource(resource.name);
                    instancePanel.transform.parent = this.transform;

                    RectTransform rectTr = instancePanel.GetComponent<RectTransform>();

                    // Anchors stretched from 0 to 1 with a zero sizeDelta make the panel fill the
                    // screen's rect; position and scale are reset because transform.parent kept
                    // the prefab's world values.
                    rectTr.anchorMax = new Vector2(1, 1);
                    rectTr.anchorMin = new Vector2(0, 0);
                    rectTr.sizeDelta = new Vector2(0, 0);
                    rectTr.localPosition = new Vector3(0, 0, 0);
                    rectTr.localScale = new Vector3(1, 1, 1);
                    rectTr.anchoredPosition = new Vector2(0, 0);

                    // Unlike the in-game screen's extra panel, descriptors on any active child of
                    // the panel count here.
                    var descriptors = instancePanel.GetComponentsInChildren<AbstractHComponentDescriptor>();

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
                                IHComponent currentHandler = (IHComponent)container.InstantiateComponent(handlerType, currentDescriptor.gameObject);
                                currentHandler.InitializeComponent(this, currentDescriptor);

                                createdComponents.Add((AbstractHComponent)currentHandler);
                            }
                        }
                        else
                        {
                            logger.LogError(logTag, "Handler doesn't exists for descriptor [" + currentType + "]");
                        }
                    }

                    foreach (AbstractHComponent component in createdComponents)
                    {
                        component.ShowComponent(screenData);
                    }

                    enabledPanel = true;
                }
            }

            /// <summary>
            /// Hides registered components unless the screen is static.
            /// </summary>
            public override void HideScreen()
            {
                base.HideScreen();
            }
        }
    }
}
