// Stand-in for UNET's NetworkTransform: the server sends the position and rotation of its object to the ready clients
// of other processes, a send interval apart, and such a client puts its copy of the object there (ClientScene). The
// host's local client shares the server's object, which needs nothing.
namespace UnityEngine.Networking
{
    public class NetworkTransform : NetworkBehaviour
    {
        [SerializeField]
        float m_SendInterval = 0.1f;

        float nextSendTime;

        public float sendInterval { get => m_SendInterval; set => m_SendInterval = value; }

        void Update()
        {
            if (!isServer || Time.time < nextSendTime)
            {
                return;
            }

            nextSendTime = Time.time + m_SendInterval;
            var pose = new ObjectSpawnMessage { netId = netId, position = transform.position, rotation = transform.rotation };
            foreach (var conn in NetworkServer.connections)
            {
                if (conn != null && conn.link != null && conn.isConnected && conn.isReady)
                {
                    conn.Send(MsgType.UpdateVars, pose);
                }
            }
        }
    }
}
