/*
 * Tracks an ignition key with three positions and publishes it to the vehicle data bus without
 * driving an engine. SetKeyStatus stores the new key position and then, unless blocked, advances
 * the state machine, writes the bus value and raises OnKeyStatusChange. SetVehicle resets the key
 * to Off, unblocks it and writes the bus, so it must come before any SetKeyStatus call.
 */
using HutongGames.PlayMaker;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class IgnitionWithoutEngine : IIgnitionController, IVehicleReliant
    {
        private IgnitionStateMachine ignitionStateMachine;
        /// <summary>
        /// Key position as last set. It can differ from Status, because it is updated even while
        /// blocked, when the state machine is not advanced.
        /// </summary>
        private IgnitionState keyStatus;
        private VehicleBase vehicleBase;
        private float rpmThreshold;
        private IEngine engine;
        private bool isBlocked;

        public event KeyStatusChange OnKeyStatusChange;


        public IgnitionWithoutEngine()
        {
            ignitionStateMachine = new IgnitionStateMachine();
        }


        public IgnitionState Status
        {
            get
            {
                return ignitionStateMachine.CurrentValue;
            }
        }

        public IgnitionState KeyStatus
        {
            get
            {
                return keyStatus;
            }
        }

        public void SetKeyStatus(IgnitionState newStatus)
        {
            if (newStatus != keyStatus)
            {
                keyStatus = newStatus;

                // The key position was already stored above, so after unblocking, a call with that
                // same value counts as no change and never reaches the state machine or the bus.
                if (isBlocked)
                {
                    return;
                }

                ignitionStateMachine.NextState(keyStatus);
                SetBus(keyStatus);

                if (OnKeyStatusChange != null)
                {
                    OnKeyStatusChange(keyStatus);
                }
            }
        }


        private void SetBus(IgnitionState newStatus)
        {
            int bus = Status2DataBus(newStatus);
            vehicleBase.data.Set(0, 9, bus);
        }


        /// <summary>
        /// The bus value is the enum's integer value minus one; for example, a member with value 1
        /// writes 0.
        /// </summary>
        public int Status2DataBus(IgnitionState state)
        {
            return (int)state - 1;
        }

        public void SetVehicle(Vehicle vehicle)
        {
            vehicleBase = vehicle.VehicleBase;
            isBlocked = false;
            keyStatus = IgnitionState.Off;
            SetBus(KeyStatus);
        }

        public bool IsBlocked { get { return isBlocked; } }

        public void SetBlocked(bool isBlocked)
        {
            this.isBlocked = isBlocked;
        }




        /// <summary>
        /// Each state has transitions to both other states, so any key change can be taken.
        /// </summary>
        public class IgnitionStateMachine : WrapperStateMachine<IgnitionState, IgnitionState>
        {

            protected override void CreateStatesAndTransitions()
            {
                WrapperState<IgnitionState, IgnitionState> stateOff = new WrapperState<IgnitionState, IgnitionState>(IgnitionState.Off);
                WrapperState<IgnitionState, IgnitionState> stateDrive = new WrapperState<IgnitionState, IgnitionState>(IgnitionState.Drive);
                WrapperState<IgnitionState, IgnitionState> stateIgnite = new WrapperState<IgnitionState, IgnitionState>(IgnitionState.Ignite);

                stateOff.AddTransition(IgnitionState.Drive, stateDrive);
                stateOff.AddTransition(IgnitionState.Ignite, stateIgnite);

                stateDrive.AddTransition(IgnitionState.Ignite, stateIgnite);
                stateDrive.AddTransition(IgnitionState.Off, stateOff);

                stateIgnite.AddTransition(IgnitionState.Off, stateOff);
                stateIgnite.AddTransition(IgnitionState.Drive, stateDrive);

                AddState(stateOff);
                AddState(stateDrive);
                AddState(stateIgnite);
            }

            protected override void SetInitialCurrentState()
            {
                // Relies on Off being the first state added in CreateStatesAndTransitions.
                SetCurrentState(states[0]);
            }
        }
    }
}
