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

        /// <summary>The layer index of a name, or -1.</summary>
        public static int NameToLayer(string layerName) => s_Layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }
}
