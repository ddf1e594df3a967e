// Stand-in for UnityEngine.LayerMask: layer names are numbered in the order they are first asked for, from 8 on, as user layers are.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer)) layers[layerName] = layer = 7 + layers.Count;
            return layer;
        }

        public static string LayerToName(int layer)
        {
            foreach (var pair in layers) if (pair.Value == layer) return pair.Key;
            return "";
        }
    }
}
