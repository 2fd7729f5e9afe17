// Stand-in for UnityEngine's LayerMask: a bit mask of layers, an int both ways, and the project's layer names.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "CoverBoxes" };

        int mask;

        public int value
        {
            get => mask;
            set => mask = value;
        }

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
    }
}
