/*
 * Haste buff for the player. The calling component adds one BuffHaste to the target, or restarts
 * the existing one's 10 s timer without applying the effect again.
 */
using System.Collections;
using UnityEngine;

public class BuffHaste : Buff
{
    [SerializeField] 
    private float moveSpeedMult = 2f;
    [SerializeField] 
    private float jumpVelocity = 25f;
    
    private readonly WaitForSeconds wfs = new WaitForSeconds(0.05f);
    private readonly float dur = 10f;

    private SpriteRenderer spriteRenderer;
    
    protected override void AddBuff()
    {
        if (targetUnit.gameObject.GetComponent<BuffHaste>() == null)
        {
            targetUnit.gameObject.AddComponent<BuffHaste>().Launch();
        }
        else
        {
            targetUnit.gameObject.GetComponent<BuffHaste>().OverLaunch();
        }
    }
    
    private void Launch()
    {
        buffTarget = GetComponent<Unit>();
        spriteRenderer = buffTarget.GetComponent<SpriteRenderer>();
        buffTarget.AddBuff(this);
        
        // Leaves an afterimage trail: every 0.05 s a pooled ghost copies the current sprite,
        // position and rotation.
        StartCoroutine(Dmg());
        buffTarget.SetMoveSpeed(moveSpeedMult);
        // Needs a PlayerControl on the target. Jump velocity becomes 25, and move speed goes
        // through SetMoveSpeed with the 2x multiplier.
        buffTarget.GetComponent<PlayerControl>().SetjumpVelocity(jumpVelocity);
        SetCor(dur);
    }

    private void OverLaunch()
    {
        ReCoroutine(dur);
    }
    
    private IEnumerator Dmg()
    {
        while (true)
        {
            GameObject ghost = Singleton<GhostPooler>.Instance.GetGO();

            ghost.GetComponent<SpriteRenderer>().sprite = spriteRenderer.sprite;
            ghost.transform.position = gameObject.transform.position;
            ghost.transform.rotation = gameObject.transform.rotation;
            ghost.SetActive(true);
            
            yield return wfs;
        }
    }

    public override void RemoveBuff()
    {
        buffTarget.RemoveBuff(this);
        // Reverses both changes with the same multiplier before the component is destroyed, which
        // also ends the ghost loop.
        buffTarget.ReMoveSpeed(moveSpeedMult);
        buffTarget.GetComponent<PlayerControl>().RejumpVelocity();
        
        Destroy(this);
    }
}
