/*
 * Recolors and swaps materials on objects tagged TheWorld or TheWorldAnim. SetColor picks one of
 * four grey levels and writes it into each renderer's material color. TheWorld swaps those
 * renderers to the Invert material, and TheWorldExit swaps them back to the Default material; both
 * materials are loaded in Start. Objects are searched by tag on every call, and that search
 * returns only active objects, so inactive ones keep their old look.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class TheWorldColorS : Singleton<TheWorldColorS>
{
    Color32 color32;
    Material invertDefault, materialDefault;

    private void Start()
    {
        // Until Start runs, both material fields are null, so the swaps need these loads done
        // first.
        invertDefault = Resources.Load<Material>("Material/Invert");
        materialDefault = Resources.Load<Material>("Material/Default");
    }

    /// <summary>
    /// f must equal a case value exactly as a float, so 0.2f matches only when the caller passes
    /// that same literal. For example, 0.75f gives 191,191,191 (0.75 × 255), while any other value,
    /// such as 0.5, falls to white.
    /// </summary>
    public void SetColor(float f)
    {
        switch (f)
        {
            case 0f: color32 = new Color32(0, 0, 0, 255); break;
            case 0.2f: color32 = new Color32(51, 51, 51, 255); break;
            case 0.75f: color32 = new Color32(191, 191, 191, 255); break;
            case 1f: color32 = new Color32(255, 255, 255, 255); break;
            default: color32 = new Color32(255, 255, 255, 255); break;
        }

        GameObject[] gos = GameObject.FindGameObjectsWithTag("TheWorld");
        for (int i = 0; i < gos.Length; i++)
        {
            // Reading .material gives this renderer its own material instance, so the color change
            // affects only this object, not the shared asset.
            SpriteRenderer sr = gos[i].GetComponent<SpriteRenderer>();
            if (sr != null) { sr.material.color = color32; }
            TilemapRenderer tr = gos[i].GetComponent<TilemapRenderer>();
            if (tr != null) { tr.material.color = color32; }
        }
        //Animation Material or Instancing Material
        gos = GameObject.FindGameObjectsWithTag("TheWorldAnim");
        for (int i = 0; i < gos.Length; i++)
        {
            SpriteRenderer sr = gos[i].GetComponent<SpriteRenderer>();
            if (sr != null) { sr.material.color = color32; }
            TilemapRenderer tr = gos[i].GetComponent<TilemapRenderer>();
            if (tr != null) { tr.material.color = color32; }
        }
    }

    /// <summary>
    /// For TheWorld-tagged objects only tilemap renderers are swapped and sprite renderers keep
    /// their material, unlike the TheWorldAnim pass below.
    /// </summary>
    public void TheWorld()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("TheWorld");
        foreach (GameObject g in gos)
        {
            TilemapRenderer tr = g.GetComponent<TilemapRenderer>();
            // A color set earlier by SetColor was on the replaced material, so it no longer shows
            // after this swap.
            if (tr != null) { tr.material = invertDefault; }
        }
        //Animation Material or Instancing Material
        gos = GameObject.FindGameObjectsWithTag("TheWorldAnim");
        for (int i = 0; i < gos.Length; i++)
        {
            SpriteRenderer sr = gos[i].GetComponent<SpriteRenderer>();
            if (sr != null) { sr.material = invertDefault; }
            TilemapRenderer tr = gos[i].GetComponent<TilemapRenderer>();
            if (tr != null) { tr.material = invertDefault; }
        }
    }

    /// <summary>
    /// Mirrors TheWorld, with the same split between tags, but uses the Default material.
    /// </summary>
    public void TheWorldExit()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("TheWorld");
        foreach (GameObject g in gos)
        {
            TilemapRenderer tr = g.GetComponent<TilemapRenderer>();
            if (tr != null) { tr.material = materialDefault; }
        }
        //Animation Material or Instancing Material
        gos = GameObject.FindGameObjectsWithTag("TheWorldAnim");
        for (int i = 0; i < gos.Length; i++)
        {
            SpriteRenderer sr = gos[i].GetComponent<SpriteRenderer>();
            if (sr != null) { sr.material = materialDefault; }
            TilemapRenderer tr = gos[i].GetComponent<TilemapRenderer>();
            if (tr != null) { tr.material = materialDefault; }
        }
    }
}
