// A plain stand-in for the Unity engine: tilemaps hold no tiles; their renderer only has a material.
namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour { }

    public class TilemapRenderer : Renderer { }
}
