// A plain stand-in for the Unity engine: renderers and cameras hold what would be drawn; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material shared = new Material { name = "Default Material" };

        public Material sharedMaterial { get => shared; set => shared = value; }

        // The first read after a set copies the material, so changing it changes no one else.
        public Material material
        {
            get
            {
                if (shared != null && shared.owner != this) shared = new Material(shared) { name = shared.name + " (Instance)", owner = this };
                return shared;
            }
            set => shared = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
        public bool flipY;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
    }
}
