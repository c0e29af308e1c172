/*
 * Base for timed buffs. StartBuff records the target and calls AddBuff, and SetCor schedules
 * RemoveBuff after a duration. ReCoroutine cancels a pending removal and starts a new one, so a
 * refresh restarts the full duration.
 */
using System.Collections;
using UnityEngine;

public class Buff : MonoBehaviour
{
    protected Unit targetUnit;
    protected Unit buffTarget;
    private Coroutine cor;
    
    public void StartBuff(Unit unit)
    {
        targetUnit = unit;
        AddBuff();
    }

    protected virtual void AddBuff(){}
    

    protected void SetCor(float dur)
    {
        cor = StartCoroutine(End(dur));
    }
    
    protected void ReCoroutine(float dur)
    {
        if (cor != null)
        {
            StopCoroutine(cor);
        }
        cor = StartCoroutine(End(dur));
    }
    
    private IEnumerator End(float dur)
    {
        yield return new WaitForSeconds(dur);
        RemoveBuff();
    }

    public virtual void RemoveBuff(){}
}
