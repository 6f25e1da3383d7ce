// Stand-in for UNET's NetworkHash128: the 128-bit asset id of a spawnable prefab, written as 32 hex digits.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine.Networking
{
    [Serializable]
    public struct NetworkHash128 : IEquatable<NetworkHash128>
    {
        ulong high;
        ulong low;

        public static NetworkHash128 Parse(string text)
        {
            var hash = new NetworkHash128();
            if (string.IsNullOrEmpty(text)) return hash;
            text = text.Trim().PadRight(32, '0');
            if (text.Length > 32) text = text.Substring(0, 32);
            ulong.TryParse(text.Substring(0, 16), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out hash.high);
            ulong.TryParse(text.Substring(16, 16), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out hash.low);
            return hash;
        }

        /// <summary>Not part of UNET: the asset id made from a name (the editor makes it from the prefab's GUID).</summary>
        internal static NetworkHash128 FromName(string name)
        {
            using (var md5 = MD5.Create())
            {
                var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(name ?? string.Empty));
                return new NetworkHash128 { high = BitConverter.ToUInt64(bytes, 0), low = BitConverter.ToUInt64(bytes, 8) };
            }
        }

        public void Reset()
        {
            high = 0;
            low = 0;
        }

        public bool IsValid() => high != 0 || low != 0;

        public bool Equals(NetworkHash128 other) => high == other.high && low == other.low;
        public override bool Equals(object obj) => obj is NetworkHash128 other && Equals(other);
        public override int GetHashCode() => (high ^ low).GetHashCode();
        public override string ToString() => high.ToString("x16") + low.ToString("x16");

        public static bool operator ==(NetworkHash128 a, NetworkHash128 b) => a.Equals(b);
        public static bool operator !=(NetworkHash128 a, NetworkHash128 b) => !a.Equals(b);
    }
}
