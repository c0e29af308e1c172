/*
 * Player character with two styles that CharSkill toggles. In style 0, attacks are melee, and a
 * moving attack throws one reusable ClackerVolley that must come back before another throw. In
 * style 1, attacks fire a bullet stream while the button is held, MP regeneration is off, and the
 * air jump costs 9 MP and launches a grenade. Damageable adds a dodge: when jj1cd.Work() returns
 * true, the hit is cancelled and a three-second runaway starts, raising speed and firing
 * gunnerRunaway every 0.3 s. Animation events (the Anim methods) do the actual spawning and MP
 * spending.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
public class Joestar : PlayerControl
{
    [Header("Joestar")] 
    [SerializeField] private int state;//0普通攻击 1边移动边攻击
    [SerializeField] private Animator uiFlag;
    [SerializeField] private Damager damagerAttack;
    [SerializeField] private GameObject moveAttackBullet;
    private ClackerVolley clackerVolley;
    /// <summary>
    /// False from a throw until ClackerVolleyBack. While false, a moving attack falls back to the
    /// standing attack and a jump attack does nothing, so only one volley is ever out.
    /// </summary>
    private bool haveClackerVolley=true;
    [SerializeField] private AudioClip dryfire;
    [SerializeField] private GunnerVelocity gunnerVelocity;
    [SerializeField] private GunnerVelocity gunnerGrenade;
    private bool firing;
    [SerializeField] private PlayerCD jj1cd;
    [SerializeField] private AudioClip runawaySE;
    private bool runawaying;
    /// <summary>
    /// The yield instructions are cached so the coroutines do not allocate a new one on each wait.
    /// </summary>
    private WaitForSeconds wfs = new WaitForSeconds(3f);
    [SerializeField] private GunnerPosition gunnerRunaway;
    private readonly float runawayMult = 1.5f;
    private WaitForSeconds wfsEffect = new WaitForSeconds(.3f);
    /// <summary>
    /// Loop flag for Dmg. RunawayExit sets it before the three-second wait and clears it after,
    /// which ends the firing loop.
    /// </summary>
    private bool runawayEffect = true;
    private void Start()
    {
        uiFlag.SetTrigger("style0");
        jj1cd.Init();
    }
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0)
        {
            return false;
        }
        if (Invulnerable)
        {
            return false;
        }
        if (shield)
        {
            return false;
        }
        // During a runaway, every hit is refused and shows the same float number as the dodge
        // itself.
        if (runawaying)
        {
            Singleton<FloatImg>.Instance.FloatNumber(transform.position, 5);
            return false;
        }
        // Checked last, so the dodge is only used up on a hit that would otherwise land.
        if (jj1cd.Work())
        {
            StartCoroutine(RunawayExit());
            return false;
        }
        return true;
    }
    private IEnumerator RunawayExit()
    {
        Singleton<FloatImg>.Instance.FloatNumber(transform.position, 5);
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(runawaySE);
        // SetMoveSpeed and ReMoveSpeed take the same 1.5 multiplier and bracket the wait.
        SetMoveSpeed(runawayMult);
        runawaying = true;
        runawayEffect = true;
        StartCoroutine(Dmg());
        yield return wfs;
        ReMoveSpeed(runawayMult);
        runawaying = false;
        runawayEffect = false;
    }
    private IEnumerator Dmg()
    {
        while (runawayEffect)
        {
            gunnerRunaway.Fire(isFacingRight);
            yield return wfsEffect;
        }
    }
    protected override void Attack()
    {
        if (state == 0)
        {
            if (AttackCD())
            {
                return;
            }
            // Moving without the volley in hand falls through to the else branch, the standing
            // attack.
            if (moving && haveClackerVolley)
            {
                if (audioMoveAttack.Length > 0)
                {
                    PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioMoveAttack[Random.Range(0, audioMoveAttack.Length)]);
                }
                SetTriggerMoveAttack();
            }
            else
            {
                if (audioAttack.Length > 0)
                {
                    PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioAttack[Random.Range(0, audioAttack.Length)]);
                }
                SetTriggerAttack();
            }
        }
        else if(state == 1)
        {
            // This only checks for 1 MP. Each shot pays in AnimFire, so holding the button drains
            // 1 MP per bullet until AnimFire finds MP short and returns to idle.
            if (playerMP.EnoughMP(1))
            {
                firing = true;
                animator.SetFloat("firing", 1);
                SetTriggerFire();
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(dryfire, transform.position);
            }
        }
    }
    protected override void JumpAttack()
    {
        if (state == 0)
        {
            if (haveClackerVolley)
            {
                SetTriggerJumpAttack();
            }
        }
        else if (state == 1)
        {
            if (playerMP.EnoughMP(1))
            {
                firing = true;
                animator.SetFloat("firing", 1);
                SetTriggerJumpFire();
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(dryfire, transform.position);
            }
        }
    }
    protected override void BButtonUp()
    {
        // Releasing the button ends the firing started by Attack or JumpAttack and sets the
        // animator's firing float to -1.
        if (firing)
        {
            firing = false;
            animator.SetFloat("firing", -1);
            SetTriggerIdle();
        }
    }
    protected override void JumpJump()
    {
        if (state == 0)
        {
            SetTriggerJumpJump();
            if (audioJumpJump.Length > 0)
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpJump[0]);
            }
            vy = airJumpVelocity;
            curAirJumpTime--;
        }
        else if (state == 1)
        {
            // The 9 MP is checked here and spent in AnimJumpJumpFire. If MP is short, no jump
            // happens and curAirJumpTime is left unchanged.
            if (playerMP.EnoughMP(9))
            {
                SetTriggerJumpJump1();
                vy=10f;
                curAirJumpTime--;
            }
        }
    }
    protected override void CharSkill()
    {
        if (state == 0)
        {
            state = 1;
            uiFlag.SetTrigger("style1");
            SetFloatState(1);
            // Style 1 sets regeneration to 0 and style 0 sets it to 3, so MP for shooting only
            // refills after switching back.
            playerMP.SetMpRegen(0);
        }
        else if (state == 1)
        {
            state = 0;
            uiFlag.SetTrigger("style0");
            SetFloatState(0);
            playerMP.SetMpRegen(3);
        }
    }
    private void AnimAttack()
    {
        damagerAttack.ClearIgnoreList();
    }
    private void AnimMoveAttack()
    {
        haveClackerVolley = false;
        if (clackerVolley == null)
        {
            // The first throw instantiates the volley. Later throws reuse the same object, since
            // the volley deactivates itself on return rather than being destroyed.
            GameObject go= Instantiate(moveAttackBullet, transform.position, Quaternion.identity);
            clackerVolley = go.GetComponent<ClackerVolley>();
        }
        else
        {
            clackerVolley.gameObject.transform.position = transform.position;
            clackerVolley.gameObject.SetActive(true);
        }
        // The target is 10 units ahead at the same height. For example, at x = 4 facing left, the
        // target is (-6, y).
        float x=(isFacingRight?10:-10)+transform.position.x;
        clackerVolley.StartMove(this, new Vector2(x, transform.position.y));
    }
    public void ClackerVolleyBack()
    {
        haveClackerVolley = true;
    }
    private void AnimFire()
    {
        if (playerMP.EnoughMP(1))
        {
            // The cast truncates toward zero, so nearly every angle falls in -2..2 and 0 is the
            // most common, covering the whole (-1, 1) range.
            gunnerVelocity.shootAngle=(int)Random.Range(-3f, 3f);
            gunnerVelocity.Fire(isFacingRight);
            playerMP.CostMP(1);
        }
        else
        {//蓝量不足停止射击
            SetTriggerIdle();
        }
    }
    private void AnimJumpJumpFire()
    {
        gunnerGrenade.Fire(isFacingRight);
        // The 9 MP checked in JumpJump is paid here, when the grenade leaves.
        playerMP.CostMP(9);
    }
}
