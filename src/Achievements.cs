/*
 * Serializable save record; each nonzero Unlocks entry marks an unlocked slot.
 */
using System;
[Serializable]
public class Achievements
{
    public int[] Unlocks;
}
