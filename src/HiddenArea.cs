/*
 * Hides foreTilemap when the overlap count first becomes 1 and shows it again once the count
 * returns to 0; active records which of the two states it is in.
 */
using UnityEngine;

public class HiddenArea : OverlapArea2D
{
    [Header("HiddenArea")]
    public GameObject foreTilemap;
    bool active = true;

    public override void DoSomething()
    {
        if (active)
        {
            // Only an exact count of 1 hides it, so a count that jumps straight to 2 leaves the
            // tilemap shown.
            if (hitCount == 1)
            {
                active = false;
                foreTilemap.SetActive(false);
            }
        }
        else if (hitCount == 0)
        {
            active = true;
            foreTilemap.SetActive(true);
        }
    }
}
