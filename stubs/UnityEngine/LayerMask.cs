// Stand-in for UnityEngine's LayerMask: a bit mask of layers, and the project's layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's own layers.
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Player", 8 }, { "Enemy", 9 }, { "Scene", 10 } };

        int mask;

        public static int NameToLayer(string layerName)
        {
            int layer;
            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
    }
}
