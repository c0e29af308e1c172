// A plain stand-in for the Unity engine: asset types, blank (no art or sound).
namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        internal Renderer owner;

        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }
}
