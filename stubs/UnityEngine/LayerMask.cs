// Stand-in for Unity's LayerMask (UnityEngine): 32-bit layer mask, plus the 32-slot layer name table (Unity's built-in names; project names are added with SetLayerName).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        // Index = layer number; Unity's built-in layers, the rest unnamed until the project names them.
        static readonly string[] s_LayerNames = CreateBuiltinNames();

        static string[] CreateBuiltinNames()
        {
            var names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        // Layer index of the named layer, or -1 when no layer has that name.
        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            lock (s_LayerNames)
            {
                for (int i = 0; i < s_LayerNames.Length; i++)
                    if (s_LayerNames[i] == layerName) return i;
            }
            return -1;
        }

        // Name of the layer, or "" when the layer is unnamed or out of range.
        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= s_LayerNames.Length) return "";
            lock (s_LayerNames) return s_LayerNames[layer] ?? "";
        }

        // Mask with the bits of all the named layers that exist.
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }

        // Not in Unity (its names come from the project's Tags and Layers settings): lets the host name a layer.
        public static void SetLayerName(int layer, string layerName)
        {
            if (layer < 0 || layer >= s_LayerNames.Length) throw new ArgumentOutOfRangeException(nameof(layer), "Layer must be in 0..31.");
            lock (s_LayerNames) s_LayerNames[layer] = string.IsNullOrEmpty(layerName) ? null : layerName;
        }
    }
}
