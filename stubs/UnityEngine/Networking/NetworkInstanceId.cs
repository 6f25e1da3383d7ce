// Stand-in for UNET's NetworkInstanceId: the id the server gives a spawned networked object (0 = not spawned).
using System;

namespace UnityEngine.Networking
{
    [Serializable]
    public struct NetworkInstanceId : IEquatable<NetworkInstanceId>
    {
        readonly uint m_Value;

        public NetworkInstanceId(uint value)
        {
            m_Value = value;
        }

        public uint Value => m_Value;

        public static NetworkInstanceId Invalid => new NetworkInstanceId(uint.MaxValue);

        public bool IsEmpty() => m_Value == 0;

        public bool Equals(NetworkInstanceId other) => m_Value == other.m_Value;
        public override bool Equals(object obj) => obj is NetworkInstanceId other && Equals(other);
        public override int GetHashCode() => (int)m_Value;
        public override string ToString() => m_Value.ToString();

        public static bool operator ==(NetworkInstanceId c1, NetworkInstanceId c2) => c1.m_Value == c2.m_Value;
        public static bool operator !=(NetworkInstanceId c1, NetworkInstanceId c2) => c1.m_Value != c2.m_Value;
    }
}
