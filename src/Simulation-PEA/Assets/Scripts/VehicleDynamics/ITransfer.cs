namespace VehicleDynamics
{
    public interface ITransfer
    {
        bool DifferentialBlock { get; }

        event System.Action OnChains;

        event System.Action OnDifferential;

        event System.Action OnTransfer;

        void SetChains();

        void SetDifferentialBlock(bool blockInput);

        void SetFourH(bool fourH);

        void SetFourL(bool fourL);

        void SetTransferInput(TransferState transferInput);

        void SetTwoH(bool twoH);

        TransferState TransferPosition { get; }
    }
}
