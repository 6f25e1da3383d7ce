/*
 * Instructor panel for bus passenger requests: stop requests and boarding requests, each for
 * common and, on adapted vehicles, handicapped passengers. Network events from the optional
 * passengers service turn a request indicator on. An instructor click on that indicator turns it
 * off again. The handicapped controls are wired only when the vehicle is adapted, and are
 * otherwise hidden. ShowComponent subscribes the button and network handlers only for bus
 * vehicles, and OnDisable removes them under the same conditions.
 */
using TellaDor.Services;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using VehicleDynamics;
using TellaDor.Services.Passengers;


namespace TellaDor.HUD
{
    public class HCOM_PI_Bus : InstructorHComponent
    {
        #region private fields

        [Inject]
        private IVehicleService vehicleService;

        /// <summary>
        /// Optional binding, so it may be null; every subscribe and unsubscribe checks it first.
        /// </summary>
        [InjectOptional]
        private IPIPassengersService passengersService;

        private HDES_PI_Bus busDescriptor;
        /// <summary>
        /// Read once at initialization from the vehicle's HUD configuration; it gates both the
        /// wiring and the handling of handicapped requests.
        /// </summary>
        private bool isAdaptedForHandicapped;

        #endregion

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            busDescriptor = (HDES_PI_Bus)descriptor;

            isAdaptedForHandicapped = vehicleService.RemoteStaticInfo.HudConfigurationParameters.IsAdaptedForHandicapped;
        }

        /// <summary>
        /// Marks the component available only when the remote vehicle reports itself as a bus.
        /// </summary>
        protected override void CheckCategoryAvailability()
        {
            Available = vehicleService.RemoteStaticInfo.IsBus();
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            // For non-bus vehicles nothing is wired, which matches the early return in OnDisable.
            if (!Available)
            {
                return;
            }
                
            busDescriptor.StopRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            busDescriptor.UploadRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;

            if (isAdaptedForHandicapped)
            {
                busDescriptor.StopRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
                busDescriptor.UploadRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPIButton;
            }
            else
            {
                // Hides the parent containers so the handicapped buttons disappear with their
                // surrounding layout.
                busDescriptor.StopRequestedForHandicappedSelectable.transform.parent.gameObject.SetActive(false);
                busDescriptor.UploadRequestedForHandicappedSelectable.transform.parent.gameObject.SetActive(false);
            }

            if (passengersService != null)
            {
                passengersService.OnNetRequestBusStop += ReceiveReleaseStopRequested;
                passengersService.OnNetUploadRequested += ReceiveReleaseUploadRequested;
                passengersService.OnNetReleaseAllPassengersRequests += ReceiveReleasePassengersRequests;
            }

        }

        /// <summary>
        /// Dispatches by which selectable was clicked. A click on a request button switches that
        /// request off, while the release button re-enables every request.
        /// </summary>
        private void OnClickPIButton(Selectable obj)
        {
            if(obj != null)
            {
                if (obj == busDescriptor.ReleaseRequestsSelectable)
                {
                    ReceiveReleasePassengersRequests();
                }
                else if(obj == busDescriptor.StopRequestedForCommonSelectable)
                {
                    SetStopRequestedForCommon(false);
                }
                else if (obj == busDescriptor.StopRequestedForHandicappedSelectable)
                {
                    SetStopRequestedForHandicapped(false);
                }
                else if (obj == busDescriptor.UploadRequestedForCommonSelectable)
                {
                    SetUploadRequestedForCommon(false);
                }
                else if (obj == busDescriptor.UploadRequestedForHandicappedSelectable)
                {
                    SetUploadRequestedForHandicapped(false);
                }
            }
        }

        /// <summary>
        /// A common request always shows; a handicapped one shows only on adapted vehicles and is
        /// otherwise dropped.
        /// </summary>
        private void ReceiveReleaseStopRequested(PassengerType passengerType)
        {
            if (passengerType.Equals(PassengerType.Common))
                SetStopRequestedForCommon(true);
       
            if (isAdaptedForHandicapped && passengerType.Equals(PassengerType.Handicapped))
                SetStopRequestedForHandicapped(true);
            
        }

        /// <summary>
        /// Same filtering as stop requests, checked in the opposite order; any other passenger type
        /// is ignored.
        /// </summary>
        private void ReceiveReleaseUploadRequested(PassengerType passengerType)
        {           
            if (isAdaptedForHandicapped && passengerType.Equals(PassengerType.Handicapped))
                SetUploadRequestedForHandicapped(true);
            if (passengerType.Equals(PassengerType.Common))
                SetUploadRequestedForCommon(true);
        }

        /// <summary>
        /// Turns every applicable indicator on; the handicapped ones are skipped on vehicles that
        /// aren't adapted.
        /// </summary>
        private void ReceiveReleasePassengersRequests()
        {
            SetStopRequestedForCommon(true);
            SetUploadRequestedForCommon(true);
            if (isAdaptedForHandicapped)
            {
                SetStopRequestedForHandicapped(true);
                SetUploadRequestedForHandicapped(true);
            }
        }

        #region Turn On / OFF Request

        /// <summary>
        /// The four setters share one pattern: the visual toggle gets the inverse of enable, and
        /// the button's HCOM_PI_Value component is enabled only while the request is active.
        /// </summary>
        private void SetUploadRequestedForCommon(bool enable)
        {
            ToggleVisualActivation(busDescriptor.UploadRequestedForCommonSelectable, !enable);
            busDescriptor.UploadRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().enabled = enable;
        }
        private void SetUploadRequestedForHandicapped(bool enable)
        {
            ToggleVisualActivation(busDescriptor.UploadRequestedForHandicappedSelectable, !enable);
            busDescriptor.UploadRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().enabled = enable;
        }
        private void SetStopRequestedForCommon(bool enable)
        {
            ToggleVisualActivation(busDescriptor.StopRequestedForCommonSelectable, !enable);
            busDescriptor.StopRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().enabled = enable;
        }
        private void SetStopRequestedForHandicapped(bool enable)
        {
            ToggleVisualActivation(busDescriptor.StopRequestedForHandicappedSelectable, !enable);
            busDescriptor.StopRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().enabled = enable;
        }

        #endregion

        /// <summary>
        /// Mirrors ShowComponent: nothing to remove when unavailable, and the handicapped handlers
        /// only on adapted vehicles.
        /// </summary>
        private void OnDisable()
        {
            if (!Available)
            { 
                return;
            }

            if (isAdaptedForHandicapped)
            {
                busDescriptor.StopRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
                busDescriptor.UploadRequestedForHandicappedSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            }
            busDescriptor.StopRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;
            busDescriptor.UploadRequestedForCommonSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPIButton;


            if (passengersService != null)
            {
                passengersService.OnNetRequestBusStop -= ReceiveReleaseStopRequested;
                passengersService.OnNetUploadRequested -= ReceiveReleaseUploadRequested;
                passengersService.OnNetReleaseAllPassengersRequests -= ReceiveReleasePassengersRequests;
            }
        }


    }
}
