/*
 * Holds an inspector-assigned array of tileset objects and has no behaviour.
 */
using UnityEngine;

public class MiniMapList : MonoBehaviour
{
    public GameObject[] miniTileset;
}
