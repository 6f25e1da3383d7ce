/*
 * Holds a pickup's transfer position, differential lock and drive-range flags, and announces some
 * changes through events. SetTransferInput and SetDifferentialBlock raise OnTransfer and
 * OnDifferential on every call, even when the value is unchanged, while the TwoH, FourH and FourL
 * setters raise nothing and do not clear one another.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class TransferController : ITransfer, IComponent
    {
        VehiclePhysics.VehicleBase v;

        public TransferState TransferPosition { get; private set; }

        public bool DifferentialBlock { get; private set; }

        public event System.Action OnTransfer;

        public event System.Action OnDifferential;

        public TransferController(Vehicle vehicle)
        {
            v = vehicle.VehicleBase;
        }

        public static TransferController CreateIfPickup(Vehicle vehicle) {
            // The vehicle is treated as a Unity Component to find Chains; vehicles without it get
            // null.
            Chains chains = ((Component)vehicle).GetComponent<Chains>();
            var vehicleIsPickup = chains != null;

            if (vehicleIsPickup) {
                return new TransferController(vehicle);
            }

            return null;
        }

        /// <summary>
        /// Sets the transfer input.
        /// </summary>
        /// <param name="transferInput">Transfer input.</param>
        public void SetTransferInput(TransferState transferInput)
        {
            // The state is stored before the event fires, so handlers reading TransferPosition see
            // the new value.
            TransferPosition = transferInput;
            if (OnTransfer != null)
                OnTransfer();
        }

        /// <summary>
        /// Sets the differential block.
        /// </summary>
        /// <param name="blockInput">If set to <c>true</c> block input.</param>
        public void SetDifferentialBlock(bool blockInput)
        {
            // As with the transfer, DifferentialBlock is updated before OnDifferential is raised.
            DifferentialBlock = blockInput;
            if (OnDifferential != null)
                OnDifferential();
        }

        public bool TwoH { get; private set; }
        public bool FourH { get; private set; }
        public bool FourL { get; private set; }

        public void SetTwoH(bool twoH)
        {
            TwoH = twoH;
        }

        public void SetFourH(bool fourH)
        {
            FourH = fourH;
        }

        public void SetFourL(bool fourL)
        {
            FourL = fourL;
        }

        public event System.Action OnChains;

        /// <summary>
        /// Nothing is stored here; the call only raises OnChains for subscribers to act on.
        /// </summary>
        public void SetChains()
        {
            if (OnChains != null) {
                OnChains();
            }
        }
    }
}
