/*
 * Fire records the main camera's position plus points 20 units to its left and right, then starts
 * a coroutine that repeats a cycle for about ten seconds. Each cycle plays a sound and spawns 15
 * confetti at the left point, waits one second, plays a sound and spawns 15 at the right point,
 * then waits two seconds.
 */
using System.Collections;
using UnityEngine;

public class ConfettiManager : Singleton<ConfettiManager>
{
    [SerializeField] private SimpleObjectPooler objectPooler;
    [SerializeField] private AudioClip se;
    private readonly WaitForSeconds waitForDelayFill = new(1);
    private readonly WaitForSeconds waitForDelayFill1 = new(2);
    private Vector2[] cameraV2 = new Vector2[3];
    private GameObject go;

    public void Fire()
    {
        // Positions are fixed when Fire runs, so confetti keeps appearing at the old spots if the
        // camera moves.
        cameraV2[0] = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
        cameraV2[1] = new Vector2(cameraV2[0].x - 20, cameraV2[0].y);
        cameraV2[2] = new Vector2(cameraV2[0].x + 20, cameraV2[0].y);
        StartCoroutine(RunAwayExit());
    }

    private IEnumerator RunAwayExit()
    {
        var endTime = Time.time + 10;
        // The end time is tested only at the top of each three-second cycle, so cycles start near
        // 0, 3, 6 and 9 seconds and the last one ends near 12.
        while (Time.time < endTime)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
            for (var q = 0; q < 15; q++)
            {
                go = objectPooler.GetPooledGameObject();
                go.SetActive(true);
                go.transform.position = cameraV2[1];
                go.GetComponent<Confetti>().RandomConfetti(true);
            }

            yield return waitForDelayFill;
            PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
            for (var q = 15; q < 30; q++)
            {
                go = objectPooler.GetPooledGameObject();
                go.SetActive(true);
                go.transform.position = cameraV2[2];
                go.GetComponent<Confetti>().RandomConfetti(false);
            }

            yield return waitForDelayFill1;
        }
    }
}
