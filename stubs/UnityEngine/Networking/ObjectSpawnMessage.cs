// Stand-in for UNET's internal spawn messages (ObjectSpawnMessage, ObjectSpawnSceneMessage, ObjectDestroyMessage):
// what the server tells a client of another process about one networked object: its net id, the prefab it is made
// from (asset id) or the scene object it is (scene id), and where it is.
namespace UnityEngine.Networking
{
    internal class ObjectSpawnMessage : MessageBase
    {
        public NetworkInstanceId netId;
        public NetworkHash128 assetId;
        public NetworkSceneId sceneId;
        public Vector3 position;
        public Quaternion rotation;
    }
}
