/*
 * Shows one simulator network session as a table row, with its serial number, address, student
 * name and status, and offers connect and replay actions. Zenject injects the services and then
 * calls Initialize, which creates one simulator FSM and keeps its PlayMakerFSM for later connects.
 * ApplyData or RefreshData stores the session and refills the row. Start wires the two buttons and
 * refills the row again, so a session must already be applied before Start runs, because
 * LoadTextFields reads it. Both actions write the session's address and serial to the shared
 * context before they signal an FSM.
 */
using TellaDor.Configuration;
using TellaDor.Log;
using TellaDor.Services;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HFsmPISessionButton : HWidget
    {
        //Programming interface session properties
        public string fsmEvent;

        [Inject]
        private ProductFsmFactory playmakerFSMGameObject;

        [Inject]
        private INetworkService networkService;

        [Inject]
        private IContextService _contextService;

        //Playmaker FSM for remote connection
        protected PlayMakerFSM simFSM;

        //Table row fields
        public Text stateText;
        public Text serialNumberText;
        public Text ipText;
        public Text userNameText;
        public Button conectButton;
        public Button loadReplayButton;
        public Image activeStatusImage;
        public Image deactiveStatusImage;
        public Image backgroundImage;

        //Data object associated to the button
        [SerializeField]
        protected ButtonDescriptionInfo buttonDescriptionData;

        public SimulatorNetSession SimulatorNetSession { get; private set;}

        //Method called by Zenject when the object is created
        [Inject]
        protected void Initialize()
        {
            // Runs once per widget at injection time; the FSM kept here is the one ConectToPI
            // signals later.
            GameObject simulatorManagerFSM = playmakerFSMGameObject.CreateSimulatorFsm();
            simFSM = simulatorManagerFSM.GetComponent<PlayMakerFSM>();
        }


        //Unity event functions

        // Use this for initialization
        void Start()
        {
            conectButton.onClick.AddListener(ConectToPI);
            loadReplayButton.onClick.AddListener(LoadReplay);
            LoadTextFields();
        }


        private void LoadTextFields()
        {
            serialNumberText.text = SimulatorNetSession.SerialNumber;
            ipText.text = SimulatorNetSession.Address;
            userNameText.text = SimulatorNetSession.Student.Name;
            
            // Status is a string compared with the enum member's name. Only "Simulation" shows the
            // active image and enables connecting; any other status shows the inactive image and
            // disables the connect button.
            if (SimulatorNetSession.Status.Equals(SimulatorStatus.Simulation.ToString()))
            {
                stateText.text = _localization.Get("Locution_0830");
                activeStatusImage.gameObject.SetActive(true);
                deactiveStatusImage.gameObject.SetActive(false);
                conectButton.interactable = true;
            }
            else
            {
                stateText.text = _localization.Get("Locution_0836");
                activeStatusImage.gameObject.SetActive(false);
                deactiveStatusImage.gameObject.SetActive(true);
                conectButton.interactable = false;
            }

            // Alternating row shading: RowIndex 0, 2, 4 get BackgroundColorRow and 1, 3, 5 get
            // white.
            if (SimulatorNetSession.RowIndex % 2 == 0)
            {
                backgroundImage.color = HUDDefaultConstants.BackgroundColorRow;
            }
            else {
                backgroundImage.color = Color.white;
            }
        }

        private void ConectToPI()
        {
            // The context keys and the network service's address and port are set first, so they
            // are already in place when the FSM event fires.
            _contextService.SetVariableValue<string>("Remote_IP", SimulatorNetSession.Address);
            _contextService.SetVariableValue<string>("Remote_Serial_Number", SimulatorNetSession.SerialNumber);

            networkService.SetSimulationAddress(SimulatorNetSession.Address, SimulatorNetSession.Port);

            // fsmEvent comes from the serialized public field. Without an FSM no event is sent,
            // but the context and the network address have still been changed.
            if(ObjectUtil.IsNotNull(simFSM))
                simFSM.SendEvent(fsmEvent);
        }

        private void LoadReplay()
        {
            _contextService.SetVariableValue<string>("Remote_IP", SimulatorNetSession.Address);
            _contextService.SetVariableValue<string>("Remote_Serial_Number", SimulatorNetSession.SerialNumber);

            // Each replay click asks the factory for another simulator FSM object instead of
            // reusing simFSM, and sends it the literal event "Replay".
            GameObject productFSMDispatcherGO = playmakerFSMGameObject.CreateSimulatorFsm();
            PlayMakerFSM pmFSM = productFSMDispatcherGO.GetComponent<PlayMakerFSM>();
            pmFSM.SendEvent("Replay");
        }

        public override void ApplyData(object data)
        {
            // A non-null object of another type makes this cast throw. Null returns early and
            // leaves SimulatorNetSession null.
            SimulatorNetSession = (SimulatorNetSession)data;
            if (SimulatorNetSession == null)
                return;

            // Every apply replaces the description data with a new empty instance.
            buttonDescriptionData = new ButtonDescriptionInfo();

            LoadTextFields();
        }

        public override void RefreshData(object data)
        {
            // Unlike ApplyData, anything that is not a session, null included, is ignored and the
            // previous session stays shown.
            if (!(data is SimulatorNetSession))
                return;

            SimulatorNetSession = (SimulatorNetSession)data;
            LoadTextFields();
        }
    }
}
