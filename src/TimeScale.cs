/*
 * Pauses or resumes by setting Time.timeScale to 0 or 1 and telling the Player-tagged
 * PlayerControl.
 */
using UnityEngine;

public class TimeScale : Singleton<TimeScale>
{
    private GameObject player;
    public void SetTimeScale0()
    {
        Time.timeScale = 0f;
        // Found on each call; without a tagged player, only the time scale changes.
        player = GameObject.FindGameObjectWithTag("Player");
        if(player != null)
            player.GetComponent<PlayerControl>().TimeScale1(false);
    }
    public void SetTimeScale1()
    {
        Time.timeScale = 1f;
        player = GameObject.FindGameObjectWithTag("Player");
        if(player != null)
            player.GetComponent<PlayerControl>().TimeScale1(true);
    }
}
