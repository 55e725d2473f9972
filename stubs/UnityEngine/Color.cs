// Stand-in for UnityEngine.Color: written from the scripts' calls.
using System;

namespace UnityEngine
{
    /// <summary>
    /// An RGBA colour, components 0..1.
    /// </summary>
    [Serializable]
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
    }
}
