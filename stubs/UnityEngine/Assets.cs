// A plain stand-in for the Unity engine: asset types. None holds real art or sound; each can be made
// blank with `new T { name = "x" }`.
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

    public class ScriptableObject : Object { }
}
