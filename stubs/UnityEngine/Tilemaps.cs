// A plain stand-in for the Unity engine: a tilemap renderer only has a material.
namespace UnityEngine.Tilemaps
{
    public class TilemapRenderer : Renderer { }
}
