/*
 * Drives a player character from InputManager button states. Each Update checks ground contact and
 * runs the jump grace timer. While control and timeScale1 are both true, it turns arrow and A/B/C
 * input into vx and vy and writes them to the Rigidbody2D. Attacks, air jumps and skills go
 * through virtual hooks that subclasses override, and the optional PlayerStand gets matching
 * animator triggers. Public methods let other scripts freeze the player, suspend control for a
 * time or indefinitely (-1), and switch the body between kinematic and dynamic. They also play the
 * damage, death, victory and abysm sequences.
 */
using UnityEngine;
using System.Collections;

public class PlayerControl : Unit
{
    public enum AnimDmg { damage, none, damage1, }
    private enum CharName { jot, kak, pol, avd, dio, tan, jln, jos, gac}
    [Header("PlayerControl")]
    [SerializeField] private CharName charName;
    /// <summary>
    /// Once Victory sets gameover, CtrlTrue no longer gives control back.
    /// </summary>
    private enum CharState { normal, gameover }
    private CharState charState;

    [SerializeField] private AudioClip[] audioVictory;
    [SerializeField] private AudioClip[] audioVictoryPerfect;
    [SerializeField] private AudioClip[] audioDeath;
    [SerializeField] private AudioClip[] audioDamage;
    [SerializeField] private AudioClip[] audioDamageL;
    [SerializeField] protected AudioClip[] audioAttack;
    [SerializeField] protected AudioClip[] audioMoveAttack;
    [SerializeField] private AudioClip[] audioJumpAttack;
    [SerializeField] protected AudioClip[] audioJumpJump;
    [SerializeField] protected AudioClip[] audioSpell;
    [SerializeField] protected AudioClip[] audioSpellAir;
    [Header("Move")]
    [SerializeField] private Transform[] groundCheck;
    [Header("Jump")]
    [SerializeField] protected float jumpVelocity = 20;
    //二段跳力度
    [SerializeField] protected float airJumpVelocity = 10;
    //二段跳能力
    protected int airJumpTimes = 1;
    [SerializeField] protected GunnerPosition gunnerJump;
    [SerializeField] private GunnerPosition gunnerGround;
    AudioClip groundSfx;
    protected bool moving;
    protected float vx;
    protected bool slowWalk;
    protected bool grounded;
    private bool preGrounded;
    /// <summary>
    /// Air jumps left. Each landing in Ground refills it to airJumpTimes, and each air jump spends
    /// one.
    /// </summary>
    protected int curAirJumpTime;
    protected float vy;
    protected bool freeJump;
    /// <summary>
    /// Seconds of grace left. It is held at graceJumpTime while grounded and counted down in the
    /// air. A jump sets it to -1 so the same window cannot give a second ground jump.
    /// </summary>
    protected float graceTimer;
    private readonly float graceJumpTime = 0.1f;
    /// <summary>
    /// Value that RejumpVelocity restores, separate from the serialized jumpVelocity.
    /// </summary>
    private readonly float initJumpVelocity = 20;
    [Header("Attack")]
    [SerializeField] protected PlayerMP playerMP;
    /// <summary>
    /// Cooldown length shared by AttackCD. It is cached so each attack does not allocate a new
    /// wait.
    /// </summary>
    readonly WaitForSeconds attackWFS = new(0.33f);
    public PlayerStand playerStand;
    private bool control = true;
    /// <summary>
    /// Input and movement run only while both control and timeScale1 are true.
    /// </summary>
    private bool timeScale1 = true;
    //锁定强制控制
    protected bool lockHorizontalMove, lockTurn, lockJump, lockAttack;
    protected InputManager inputManager;
    protected Rigidbody2D body2D;
    /// <summary>
    /// Pending timed switch back to dynamic, kept so a later RigidbodyKinematic call can cancel it.
    /// </summary>
    Coroutine RigidbodyDynamicCoroutine;
    public override void Awake()
    {
        base.Awake();
        inputManager = GameObject.Find("Control").GetComponent<InputManager>();
        body2D = GetComponent<Rigidbody2D>();
        groundSfx = Resources.Load<AudioClip>("Audio/ground");
        freeJump = ReadAllText.Options().FreeJump;
    }
    public override void Update()
    {
        base.Update();
        // Ground runs before Grace so the grace timer sees this frame's grounded value.
        Ground();
        Grace();
        if (control && timeScale1)
        {
            HorizontalMovement();
            VerticalMovement();
            if (inputManager.BButton == InputManager.ButtonStates.ButtonDown) BButtonDown();
            if (inputManager.BButton == InputManager.ButtonStates.ButtonUp) BButtonUp();
            if (inputManager.CButton == InputManager.ButtonStates.ButtonDown) CButtonDown();
            // Velocity is written only while the player is controllable. Otherwise the velocity
            // set by physics or other callers is kept.
            body2D.velocity = new Vector2(vx, vy);
        }
        // The vertical animator float is updated every frame, even without control.
        SetFloatVertical(body2D.velocity.y);
    }
    private void Ground()
    {
        // The player is grounded if either line from the player to the two groundCheck points
        // touches the Platforms layer, so groundCheck needs at least two entries.
        grounded = Physics2D.Linecast(transform.position, groundCheck[0].position, 1 << LayerMask.NameToLayer("Platforms"))
            || Physics2D.Linecast(transform.position, groundCheck[1].position, 1 << LayerMask.NameToLayer("Platforms"));
        SetBoolGrounded(grounded);
        // Landing edge (grounded now but not last frame): refill air jumps, fire the landing
        // effect and play the landing sound once.
        if (grounded && preGrounded is false)
        {
            curAirJumpTime = airJumpTimes;
            gunnerGround.Fire(true);
            PersistentSingleton<SoundManager>.Instance.PlaySE(groundSfx, transform.position);
        }
        preGrounded = grounded;
    }
    private void Grace()
    {
        if (grounded)
        {
            // Example: after leaving a ledge the timer starts at 0.1. Then 0.06 s later it is
            // 0.04, so an A press still counts as a ground jump.
            graceTimer = graceJumpTime;
        }
        else
        {
            graceTimer -= Time.deltaTime;
        }
    }
    protected virtual void HorizontalMovement()
    {
        if (lockHorizontalMove)
        {
            vx = 0;
            return;
        }
        if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
        {
            // With lockTurn, pressing away from the facing side returns without changing vx, so
            // the previous frame's vx carries on.
            if (lockTurn && isFacingRight) return;
            MoveAnim(1);
            // slowWalk forces a slow walk speed of 2 instead of moveSpeed.
            if (slowWalk)
                vx = -2;
            else
                vx = moveSpeed * -1;
        }
        else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
        {
            if (lockTurn && !isFacingRight) return;
            MoveAnim(2);
            if (slowWalk)
                vx = 2;
            else
                vx = moveSpeed;
        }
        else
        {
            vx = 0;
            MoveAnim(0);
        }
    }
    protected virtual void MoveAnim(int i)
    {
        // 1 faces left (rotated 180 degrees about Y), 2 faces right, and 0 stops the move
        // animation.
        switch (i)
        {
            case 0: moving = false; SetFloatMove(0); break;
            case 1: moving = true; SetFloatMove(1); transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0)); isFacingRight = false; break;
            case 2: moving = true; SetFloatMove(1); transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0)); isFacingRight = true; break;
        }
    }
    protected virtual void VerticalMovement()
    {
        // Starts from the body's current vertical velocity, so gravity and any velocity set by
        // Jumper or other callers carry into this frame.
        vy = body2D.velocity.y;
        if (lockJump is false)
        {
            if (inputManager.AButton == InputManager.ButtonStates.ButtonDown)
            {
                if (grounded || graceTimer > 0)
                {
                    gunnerJump.Fire(true);
                    graceTimer = -1;
                    // The body is lifted 0.2 units before the jump velocity is applied.
                    transform.position = new Vector2(transform.position.x, transform.position.y + 0.2f);
                    vy = jumpVelocity;
                }
                else if (curAirJumpTime > 0) JumpJump();
            }
            else if (inputManager.AButton == InputManager.ButtonStates.ButtonUp)
            {
                // Variable jump height: releasing A while rising cuts vy in steps. For example 18
                // becomes 5, 14 becomes 3, 8 becomes 1 and 3 becomes 0. Falling speeds are left
                // alone.
                if (freeJump is false) return;
                if (vy > 16.7f)
                    vy = 5;
                else if (vy > 12.6f)
                    vy = 3;
                else if (vy > 6.3f)
                    vy = 1;
                else if (vy > 0)
                    vy = 0;
            }
        }
        // Caps falling speed at 20 units per second.
        if (vy <-20)
            vy = -20;
    }
    public void Jumper(float y)
    {
        // Ignored once HP is zero or below. Only the vertical component is replaced.
        if (CurrentHP <= 0) return;
        body2D.velocity = new Vector2(body2D.velocity.x, y);
    }
    public void SetFacingRight(bool b)
    {
        if (b)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            isFacingRight = true;
        }
        else
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            isFacingRight = false;
        }
    }
    protected virtual void JumpJump()
    {
        // Air jumps share the attack cooldown. While it runs the jump is dropped and no air jump
        // is spent.
        if (AttackCD()) return;
        SetTriggerJumpJump();
        if (audioJumpJump.Length != 0) PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpJump[Random.Range(0, audioJumpJump.Length)]);
        vy = airJumpVelocity;
        curAirJumpTime--;
        if (playerStand != null) playerStand.SetTriggerJumpJump(isFacingRight);
    }
    void BButtonDown()
    {
        // A grounded press gives a ground attack and an airborne press gives a jump attack.
        if (grounded)
            Attack();
        else
            JumpAttack();
    }
    protected virtual void Attack()
    {
        if (AttackCD()) return;
        // A moving attack plays only its audio and the stand's trigger. The player's own Attack
        // trigger fires only when standing still.
        if (moving)
        {
            if (audioMoveAttack.Length != 0) PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioMoveAttack[Random.Range(0, audioMoveAttack.Length)]);
            if (playerStand != null) playerStand.SetTriggerMoveAttack(isFacingRight);
        }
        else
        {
            SetTriggerAttack();
            if (audioAttack.Length != 0) PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioAttack[Random.Range(0, audioAttack.Length)]);
            if (playerStand != null) playerStand.SetTriggerAttack(isFacingRight);
        }
    }
    protected virtual void JumpAttack()
    {
        if (AttackCD()) return;
        SetTriggerJumpAttack();
        if (audioJumpAttack != null && audioJumpAttack.Length != 0) PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpAttack[Random.Range(0, audioJumpAttack.Length)]);
        if (playerStand != null) playerStand.SetTriggerJumpAttack(isFacingRight);
    }
    protected virtual void BButtonUp()
    { }
    void CButtonDown()
    {
        CharSkill();
    }
    protected virtual void CharSkill()//虚函数
    {
    }
    public void BeTheWorld(float dur)
    {
        // Freezes the player for dur seconds. Control goes off, the body turns kinematic and
        // stops, the animator pauses and MP regeneration stops, each restored by its own timer.
        CtrlFalse(dur);
        RigidbodyKinematic(dur);
        RigidbodyVelocity0();
        AnimatorSpeed0(dur);
        MpSetRegeningF(dur);
    }
    public override void CtrlTrue()
    {
        // After Victory (gameover) control stays off. The idle trigger is skipped while HP is zero
        // or below.
        if (charState == CharState.normal)
        {
            if (CurrentHP > 0) SetTriggerIdle();
            control = true;
        }
        else return;
    }
    public override void CtrlFalse(float dur)
    {
        // -1 is stored as it is. Any other duration is stored only when larger than the current
        // value. For example, with a current value of 2, CtrlFalse(1) keeps 2.
        if (dur == -1)
        {
            controlFalseTimer = dur;
        }
        else if (dur > controlFalseTimer)
        {
            controlFalseTimer = dur;
        }
        RigidbodyVelocity0();
        control = false;
    }
    public void RigidbodyKinematic(float dur)
    {
        body2D.bodyType = RigidbodyType2D.Kinematic;
        //如果有indefinite需要保证先停止旧的
        if (RigidbodyDynamicCoroutine != null) StopCoroutine(RigidbodyDynamicCoroutine);
        // With -1 no restore is scheduled. The body stays kinematic until RigidbodyDynamic() is
        // called, as AnimationSpell(false), Iggy(false) and Death do.
        if (dur != -1)
        {
            RigidbodyDynamicCoroutine = StartCoroutine(RigidbodyDynamic(dur));
        }
    }
    IEnumerator RigidbodyDynamic(float dur)
    {
        yield return new WaitForSeconds(dur);
        RigidbodyDynamic();
    }
    void RigidbodyDynamic()
    {
        body2D.bodyType = RigidbodyType2D.Dynamic;
    }
    public void RigidbodyVelocity0()
    {
        body2D.velocity = new Vector2(0, 0);
    }
    public void AnimatorSpeed0(float dur)
    {
        // Each call starts its own restore and none is cancelled. With overlapping calls, the
        // first timer to expire sets the speed back to 1.
        animator.speed = 0;
        StartCoroutine(AnimatorSpeed1(dur));
    }
    IEnumerator AnimatorSpeed1(float dur)
    {
        yield return new WaitForSeconds(dur);
        animator.speed = 1;
    }
    public void Offset(Vector2 offset)
    {
        transform.position = new Vector2(transform.position.x + offset.x, transform.position.y + offset.y);
    }
    public void RigidbodyVelocityV2(Vector2 velocity)
    {
        body2D.velocity = velocity;
    }
    public void AnimDamage1(AnimDmg animDmg)
    {
        switch (animDmg)
        {
            case AnimDmg.damage:
                SetTriggerDamage();
                break;
            case AnimDmg.none:
                break;
            case AnimDmg.damage1:
                SetTriggerDamage1();
                break;
        }
    }
    public void Cutscene()
    {
        CtrlFalse(3);
        SetFloatMove(0);
    }
    public void TimeScale1(bool time1)
    {
        timeScale1 = time1;
    }
    public void MpSetRegeningF(float dur)
    {
        MpSetRegening(false);
        StartCoroutine(MpSetRegeningT(dur));
    }
    IEnumerator MpSetRegeningT(float dur)
    {
        yield return new WaitForSeconds(dur);
        MpSetRegening(true);
    }
    protected void MpSetRegening(bool b)
    {
        playerMP.SetRegening(b);
    }
    public override void PlayDamageVoice(int dmg)
    {
        // Hits above 15 use the audioDamageL clips. If that list is empty, a heavy hit falls back
        // to audioDamage.
        if (dmg > 15 && audioDamageL.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioDamageL[Random.Range(0, audioDamageL.Length)]);
        }
        else if (audioDamage.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioDamage[Random.Range(0, audioDamage.Length)]);
        }
    }
    public override void GetDamagePlayer(bool unInvulnerable)
    {
        float dur;
        // When unInvulnerable is true the player only flickers for 0.2 s. Otherwise the player is
        // invulnerable and flickers for 1.25 s.
        if (unInvulnerable)
        {
            dur = 0.2f;
        }
        else
        {
            dur = 1.25f;
            InvulnerableTrue(false);
            StartCoroutine(InvulnerableFalse(dur));
        }
        flickerCoroutine = StartCoroutine(FlickerSpriteRenderer(spriteRenderer, dur));
    }
    private IEnumerator InvulnerableFalse(float delay)
    {
        yield return new WaitForSeconds(delay);
        InvulnerableFalse(false);
    }
    public override void Death()
    {
        base.Death();
        if (audioDeath.Length != 0) PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioDeath[Random.Range(0, audioDeath.Length)]);
        // Lifts the body 0.2 units, then locks control indefinitely and restores dynamic physics
        // so the knockback below takes effect.
        transform.position = new Vector2(transform.position.x, transform.position.y + 0.2f);
        SetTriggerDamage1();
        CtrlFalse(-1);
        // The knockback pushes away from the facing side: facing right gives velocity (-5, 15).
        var vx = isFacingRight ? -5 : 5;
        RigidbodyDynamic();
        RigidbodyVelocityV2(new Vector2(vx, 15));
        InvulnerableTrue(true);
        Singleton<LevelManager>.Instance.Lose();
    }
    private bool _attackCD;
    /// <summary>
    /// Returns true while cooling down. Otherwise it starts the 0.33 s cooldown and returns false,
    /// so a false result already uses up the cooldown window.
    /// </summary>
    protected bool AttackCD()
    {
        if (_attackCD)
            return true;
        else
        {
            StartCoroutine(BossPlayerAudioTrue());
            return false;
        }
    }
    IEnumerator BossPlayerAudioTrue()
    {
        _attackCD = true;
        yield return attackWFS;
        _attackCD = false;
    }
    public void Victory()
    {
        charState = CharState.gameover;
        SetTriggerVictory();
        // Perfect clips play only at full HP. Otherwise the regular victory clips play, if there
        // are any.
        if (CurrentHP == MaximumHP && audioVictoryPerfect.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioVictoryPerfect[Random.Range(0, audioVictoryPerfect.Length)]);
        }
        else if (audioVictory.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioVictory[Random.Range(0, audioVictory.Length)]);
        }
        CtrlFalse(-1);
    }
    public void AnimationSpell(bool enter)
    {
        // true locks control and holds the body kinematic indefinitely; false releases both.
        if (enter)
        {
            AnimationSpellEnter();
        }
        else
        {
            CtrlTrue();
            RigidbodyDynamic();
        }
    }
    protected virtual void AnimationSpellEnter()
    {
        CtrlFalse(-1);
        RigidbodyKinematic(-1);
    }
    private bool iggying;
    public void Abysm(Transform startPoint)
    {
        // Skipped when dead or already inside an abysm sequence. Iggy(false) clears iggying.
        if (CurrentHP <= 0) return;
        if (iggying) return;
        var abysmType = Singleton<AbysmManager>.Instance.GetAbysmType();
        // With no abysm uses left the player dies. Type 0 rescues jot, kak, pol and avd and kills
        // the rest. Type 1 rescues only gac and leaves the rest untouched here. Other types do
        // nothing.
        if (Singleton<AbysmManager>.Instance.GetAbysmTimes() == 0)
        {
            UpdataHPdeath();
            return;
        }
        else if (abysmType == 0)
        {
            if (charName is CharName.jot or CharName.kak or CharName.pol or CharName.avd)
            {
                iggying = true;
                Singleton<AbysmManager>.Instance.IggyIng(startPoint, this);
                Iggy(true);
            }
            else
            {
                UpdataHPdeath();
            }
        }
        else if (abysmType == 1)
        {
            if (charName == CharName.gac)
            {
                iggying = true;
                Singleton<AbysmManager>.Instance.IggyIng(startPoint, this);
                Iggy(true);
            }
        }
    }
    public void Iggy(bool enter)
    {
        if (enter)
        {
            CtrlFalse(-1);
            RigidbodyKinematic(-1);
            InvulnerableTrue(true);
            SetTriggerDamage();
        }
        else
        {
            iggying = false;
            CtrlTrue();
            RigidbodyDynamic();
            InvulnerableFalse(true);
            SetTriggerIdle();
        }
    }
    public void SetjumpVelocity(float newJumpVelocity)
    {
        jumpVelocity = newJumpVelocity;
    }
    public void RejumpVelocity()
    {
        // Restores the fixed initial value 20, not a value set in the inspector.
        jumpVelocity = initJumpVelocity;
    }
    public virtual void StateIdle()
    {
    }
    public void AnimDamage1_v22()
    {
        var x = body2D.velocity.x;
        // Example: x velocity 3 gives (8, 8), and -0.5 gives (0, 8).
        var xVelocity = x > 1 ? 8 : x < -1 ? -8 : 0;
        RigidbodyVelocityV2(new Vector2(xVelocity, 8));
    }
    public void AnimDamage1_v0()
    {
        RigidbodyVelocity0();
    }
    public virtual void PointsAdd(int p)
    {
        Singleton<GamePoints>.Instance.UpdataPoints(p);
    }
}
