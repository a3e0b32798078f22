// Stand-in for UnityEngine.LayerMask (Unity engine, not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A bit mask of layers, with Unity's built-in layer names.</summary>
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        private int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>The layer index of a name, or -1.</summary>
        public static int NameToLayer(string layerName) => s_Layers.TryGetValue(layerName, out int layer) ? layer : -1;

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
