// Stand-in for UNET's PlayerController: a player object that the server added for a connection.
namespace UnityEngine.Networking
{
    public class PlayerController
    {
        internal const short kMaxLocalPlayers = 8;
        public const int MaxPlayersPerClient = 32;

        public short playerControllerId = -1;
        public NetworkIdentity unetView;
        public GameObject gameObject;

        public PlayerController()
        {
        }

        internal PlayerController(GameObject go, short playerControllerId)
        {
            gameObject = go;
            unetView = go.GetComponent<NetworkIdentity>();
            this.playerControllerId = playerControllerId;
        }

        public bool IsValid => playerControllerId != -1;

        public override string ToString() =>
            string.Format("ID={0} NetworkIdentity NetID={1} Player={2}", playerControllerId,
                unetView != null ? unetView.netId.ToString() : "null", gameObject != null ? gameObject.name : "null");
    }
}
