// Stand-in for UNET's NetworkSceneId: the id of a networked object placed in a scene (0 = not a scene object:
// a prefab, or an object instantiated at run time).
using System;

namespace UnityEngine.Networking
{
    [Serializable]
    public struct NetworkSceneId : IEquatable<NetworkSceneId>
    {
        readonly uint m_Value;

        public NetworkSceneId(uint value)
        {
            m_Value = value;
        }

        public uint Value => m_Value;

        public bool IsEmpty() => m_Value == 0;

        public bool Equals(NetworkSceneId other) => m_Value == other.m_Value;
        public override bool Equals(object obj) => obj is NetworkSceneId other && Equals(other);
        public override int GetHashCode() => (int)m_Value;
        public override string ToString() => m_Value.ToString();

        public static bool operator ==(NetworkSceneId c1, NetworkSceneId c2) => c1.m_Value == c2.m_Value;
        public static bool operator !=(NetworkSceneId c1, NetworkSceneId c2) => c1.m_Value != c2.m_Value;
    }
}
