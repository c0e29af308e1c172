/*
 * Burning damage over time. The component that calls StartBuff adds its own BuffBurning to the
 * target, or refreshes the one already there, so repeated hits stack onto one burn.
 */
using System.Collections;
using UnityEngine;

public class BuffBurning : Buff
{
    [SerializeField]
    private int type;
    
    private int[] damage = new int[] {5, 10, 15, 20};
    private readonly WaitForSeconds wfs = new WaitForSeconds(1f);
    private readonly float dur = 5.5f;
    
    private int lv;

    [SerializeField]
    private GameObject art;
    private GameObject _art;
    
    protected override void AddBuff()
    {
        if (targetUnit.gameObject.GetComponent<BuffBurning>() == null)
        {
            // Type 2 only refreshes an existing burn and never starts one.
            if(type != 2)
            {
                // The new component starts at level 0 and receives this source's art prefab.
                targetUnit.gameObject.AddComponent<BuffBurning>().Launch(art);
            }
        }
        else
        {
            targetUnit.gameObject.GetComponent<BuffBurning>().OverLaunch(type);
        }
    }
    
    private void Launch(GameObject artPrefab)
    {
        buffTarget = GetComponent<Unit>();
        buffTarget.AddBuff(this);

        _art = Instantiate(artPrefab, buffTarget.transform.position, Quaternion.identity);
        _art.transform.parent = buffTarget.transform;
        
        buffTarget.SetSpriteColor(2);

        // Deals damage[lv] every second for 5.5 s, which makes five ticks before removal unless
        // the burn is refreshed.
        StartCoroutine(Dmg());
        SetCor(dur);
    }

    private void OverLaunch(int type)
    {
        if (type == 0)
        {
            // Only type 0 raises the level, capped at 3, so tick damage steps 5, 10, 15, 20. Every
            // type restarts the 5.5 s timer.
            lv = Mathf.Clamp(lv += 1, 0, 3);
        }
        ReCoroutine(dur);
    }
    
    private IEnumerator Dmg()
    {
        while (true)
        {
            yield return wfs;
            buffTarget.Damage(transform.position, damage[lv], false, 4, false, false);
        }
    }

    public override void RemoveBuff()
    {
        buffTarget.RemoveBuff(this);
        Destroy(_art);
        
        buffTarget.ReColor();
        // Destroying the component also stops its endless damage coroutine.
        Destroy(this);
    }
}
