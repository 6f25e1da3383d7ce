/*
 * Drives the in-game parking sensor panel: left and right indicator icons plus a two-digit
 * distance readout, all taken from the main vehicle's perception controller. PostInject loads the
 * HUD atlas and waits for the vehicle. When the vehicle is ready, the component destroys itself if
 * the parking sensor is disabled; otherwise it subscribes to activation events, which only set the
 * activated flag. Update calls ShowComponent every frame. ShowComponent polls the perception
 * controller while the sensor is active and uses isDeactived so the slide-in or slide-out
 * animation plays only when the state changes.
 */
using Perception;
using System;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_ParkingSensorPanel : AbstractHComponent
    {
        protected HDES_IG_ParkingSensorPanel parkingSensorDescriptor;

        private Atlas atlas = null;
        /// <summary>
        /// Last state reported through OnParkingSensorActivated. ShowComponent reads it every
        /// frame.
        /// </summary>
        private bool activated = false;
        /// <summary>
        /// True while the panel counts as hidden. This keeps the hide animation from replaying
        /// every frame and makes the next activation play the slide-in.
        /// </summary>
        private bool isDeactived = false;

        private IVehicleService vehicleService;
        private IVehiclePerceptionController vehiclePerception;

        [Inject]
        public void PostInject(IVehicleService _vehicleService)
        {
            atlas = _guiService.GetAtlas("HUD_InGameAtlas.asset", null);
            vehicleService = _vehicleService;
            vehicleService.SubscribeVehicleReady(onServiceReady);
        }
        private void onServiceReady()
        {
            // Without a perception controller, vehiclePerception stays null and activated stays
            // false, so ShowComponent never reads it.
            if (vehicleService.MainVehicle.PerceptionController == null)
                return;

            vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            if (!vehiclePerception.IsParkingSensorEnabled)
            {
                // A vehicle without a parking sensor removes this panel from the HUD entirely.
                this.gameObject.SetActive(false);
                Destroy(this.gameObject);
                return;
            }
            vehiclePerception.OnParkingSensorActivated += OnParkingSensorActivate;
        }

        private void Start()
        {
            // Starting as hidden means no slide-out plays before the sensor has ever been
            // activated.
            activated = false;
            isDeactived = true;
        }

        private void Update()
        {
            ShowComponent(null);
        }

        public override void ShowComponent(object screenData)
        {
            // Does nothing until InitializeComponent has set the descriptor.
            if (ObjectUtil.IsNull(parkingSensorDescriptor))
            {
                return;
            }

            if (activated)
            {
                if (vehiclePerception.IsEntityInParkingSensor)
                {
                    // The comparer value picks which icons light up: -1 lights only the left, 0
                    // lights both, and 1 lights only the right. Any other value leaves both off.
                    switch (vehiclePerception.ParkingSensorDistanceComparer)
                    {
                        case -1:
                            atlas.AssignSprite(parkingSensorDescriptor.LeftSensorImage, "IG_IconParkingSensorOn");
                            atlas.AssignSprite(parkingSensorDescriptor.RightSensorImage, "IG_IconParkingSensorOff");
                            break;
                        case 0:
                            atlas.AssignSprite(parkingSensorDescriptor.LeftSensorImage, "IG_IconParkingSensorOn");
                            atlas.AssignSprite(parkingSensorDescriptor.RightSensorImage, "IG_IconParkingSensorOn");
                            break;
                        case 1:
                            atlas.AssignSprite(parkingSensorDescriptor.LeftSensorImage, "IG_IconParkingSensorOff");
                            atlas.AssignSprite(parkingSensorDescriptor.RightSensorImage, "IG_IconParkingSensorOn");
                            break;
                        default:
                            atlas.AssignSprite(parkingSensorDescriptor.LeftSensorImage, "IG_IconParkingSensorOff");
                            atlas.AssignSprite(parkingSensorDescriptor.RightSensorImage, "IG_IconParkingSensorOff");
                            break;
                    }

                    SetDistanceInMeters(vehiclePerception.DistanceDetectedInParkingSensor);
                }
                else
                {
                    // With no entity in range, both icons are off, and passing -1 makes the
                    // readout show dashes.
                    atlas.AssignSprite(parkingSensorDescriptor.LeftSensorImage, "IG_IconParkingSensorOff");
                    atlas.AssignSprite(parkingSensorDescriptor.RightSensorImage, "IG_IconParkingSensorOff");
                    SetDistanceInMeters(-1f);
                }
                
                // Plays the slide-in only on the first active frame after the panel was hidden.
                ShowPanel(isDeactived);
                isDeactived = false;
            }
            else 
            {
                // Hides the panel once on deactivation. HideComponent sets isDeactived, so later
                // frames skip this branch.
                if(!isDeactived)
                {
                    HideComponent();
                }
            }
        }

        private void ShowPanel(bool activateAnim)
        {
            // Before Play, both clips have their time set to the clip end and their speed set to
            // forward.
            if (activateAnim)
            {
                Animation headerAnimation = parkingSensorDescriptor.ParkingSensorHeader.gameObject.GetComponent<Animation>();
                Animation bodyAnimation = parkingSensorDescriptor.ParkingSensorBody.gameObject.GetComponent<Animation>();

                // Play Header animation                        
                headerAnimation["sliding_parkingSensor"].time = headerAnimation["sliding_parkingSensor"].length;
                bodyAnimation["slidingBody_parkingSensor"].time = bodyAnimation["slidingBody_parkingSensor"].length;

                headerAnimation["sliding_parkingSensor"].speed = 1f;
                bodyAnimation["slidingBody_parkingSensor"].speed = 1f;
                headerAnimation.Play();
                bodyAnimation.Play();
            }
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            //Get and set descrption component
            parkingSensorDescriptor = (HDES_IG_ParkingSensorPanel)descriptor;
        }

        public override void HideComponent()
        {
            Animation headerAnimation = parkingSensorDescriptor.ParkingSensorHeader.gameObject.GetComponent<Animation>();
            Animation bodyAnimation = parkingSensorDescriptor.ParkingSensorBody.gameObject.GetComponent<Animation>();

            // Play Header animation   
            headerAnimation["sliding_parkingSensor"].time = headerAnimation["sliding_parkingSensor"].length;
            bodyAnimation["slidingBody_parkingSensor"].time = bodyAnimation["slidingBody_parkingSensor"].length;
            // With the time at the clip end and a speed of -1, both clips play backwards and
            // reverse the slide.
            headerAnimation["sliding_parkingSensor"].speed = -1f;
            bodyAnimation["slidingBody_parkingSensor"].speed = -1f;
            headerAnimation.Play();
            bodyAnimation.Play();

            isDeactived = true;
        }

        private void OnDisable()
        {
            if (vehiclePerception != null)
            {
                vehiclePerception.OnParkingSensorActivated -= OnParkingSensorActivate;
            }
        }

        private void SetDistanceInMeters(float distance)
        {
            if (distance >= 0)
            {
                // Splits the distance into its unit digit and first decimal digit, each shown as a
                // "TP_" sprite. For 12.37, the unit is 12.37 % 10 = 2.37, giving 2, and the
                // decimal is 0.37 * 10 = 3.7, giving 3. The sprites are "TP_2" and "TP_3". Values
                // of 10 or more lose their tens digit.
                int decimalPart = (int)(Math.Abs(distance) % 10f);
                int decimalValue = (int)((distance - (int)distance) * 10f);

                atlas.AssignSprite(parkingSensorDescriptor.UnitDistanceImage, "TP_" + decimalPart);
                atlas.AssignSprite(parkingSensorDescriptor.DecimalDistanceImage, "TP_" + decimalValue);
            }
            else
            {
                // Any negative distance, such as the -1 passed when nothing is detected, shows
                // "IG_-" in both slots.
                atlas.AssignSprite(parkingSensorDescriptor.UnitDistanceImage, "IG_-");
                atlas.AssignSprite(parkingSensorDescriptor.DecimalDistanceImage, "IG_-");
            }
        }

        /// <summary>
        /// Triggered when ParkingSensor changes state
        /// </summary>
        /// <param name="activate">New state</param>
        private void OnParkingSensorActivate(bool activate)
        {
            // Only records the new state. The panel reacts on the next Update.
            activated = activate;
        }
    }
}
