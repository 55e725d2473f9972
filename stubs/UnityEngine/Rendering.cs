// Stand-in for UnityEngine's renderers, materials, particle systems and sprites: state only, nothing is drawn.
namespace UnityEngine
{
    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    /// <summary>
    /// A named placeholder material.
    /// </summary>
    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    /// <summary>
    /// A named placeholder sprite.
    /// </summary>
    public class Sprite : Object
    {
        public static Sprite Create(string name) => new Sprite { name = name };
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { }
}
