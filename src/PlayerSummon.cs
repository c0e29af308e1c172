/*
 * Summoned helper that resets its trigger flag, state and target each time it is enabled, and
 * deactivates itself 10 seconds later.
 */
using System.Collections;
using UnityEngine;
public class PlayerSummon : AI
{
    protected bool alreadyTriggered;
    protected virtual void OnEnable()
    {
        alreadyTriggered = false;
        StartCoroutine(Destruction());
        Rebirth();
        AlertTarget = null;
    }
    WaitForSeconds wfs = new WaitForSeconds(10);
    IEnumerator Destruction()
    {
        yield return wfs;
        gameObject.SetActive(false);
    }
}
