/*
 * Instantiates tilemap prefabs and tracks the newest as currTilemap and the one before it as
 * preTilemap. UninstallTilemap destroys only preTilemap, so it belongs after the next
 * SetupTilemap.
 */
using UnityEngine;

public class TilemapManager : Singleton<TilemapManager>
{
    public GameObject preTilemap, currTilemap;
    public GameObject[] Tilemaps;
    [SerializeField] private GameObject[] miniGame = null;// 使用在 Tilemaps[]

    private GameObject newTilemap;
    /// <summary>指定Tilemap, 設地圖, 定範圍</summary>
    public void SetupTilemap(int id, Vector2 position)
    {
        // IDs above 99 pick miniGame[id - 100], so 102 gives miniGame[2]; lower IDs index Tilemaps
        // directly.
        if (id > 99)
        {
            // id大於99使用 miniGame
            newTilemap = Instantiate(miniGame[id - 100], position, Quaternion.identity);
        }
        else
        {
            newTilemap = Instantiate(Tilemaps[id], position, Quaternion.identity);
        }
        preTilemap = currTilemap;
        currTilemap = newTilemap;
    }
    /// <summary>卸除Tilemap, 設地圖, 定範圍</summary>
    public void UninstallTilemap()
    {
        Destroy(preTilemap);
    }
}
