/*
 * Drives a two-phase boss. AutoDecision picks the next move from HP thresholds, two attack timers
 * and the previous actionSelect, then fires an animator trigger. The Anim methods reposition the
 * boss, open or close counter windows, and hand multi-frame moves to UpdateAction through
 * currentAction. UpdateAction dashes toward the player and then chains a follow-up trigger.
 * GetDamage reads the same windows: while moveAttackShield or the spell mask is up, a hit becomes
 * a teleport and counterattack instead of damage. Below half HP the boss switches to currentState
 * 1 and opens that phase with Spell2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AIDiavolo : AI
{
    //====================================================================================//
    [Header("AIDiavolo")]
    [SerializeField] AudioClip[] bossSE;
    /// <summary>
    /// Only used to play the "Intro" trigger when the boss fight begins.
    /// </summary>
    [SerializeField] Animator sliderAnim;
    /// <summary>
    /// One-shot flags for the HP-threshold voice lines; each is set the first time HP drops below
    /// 99%, 70% or 30%, so its line never repeats.
    /// </summary>
    bool se99;
    bool se70;
    bool se30;

    //====================================================================================//
    [SerializeField] AudioClip[] bossAction;
    [SerializeField] GunnerPosition gunnerMoveEffect;
    [SerializeField] AudioClip moveSE;

    /// <summary>
    /// True only between AnimMoveAttackEnter and AnimMoveAttackExit, or until the first hit in that
    /// window consumes it in GetDamage.
    /// </summary>
    bool moveAttackShield;
    /// <summary>
    /// Horizontal centre used by the shield teleport in GetDamage; Start fixes it 7.5 units left of
    /// the spawn point.
    /// </summary>
    float midPointX;

    [SerializeField] DamagerCatch damagerCatch;
    [SerializeField] DamagerKnockback jumpJumpThrow;

    //====================================================================================//
    [SerializeField] GameObject spellMask;
    [SerializeField] Transform spell1P;
    [SerializeField] GunnerPosition gunnerSpell1bg1;
    [SerializeField] GunnerPosition gunnerSpell1bg1Exit;
    [SerializeField] GunnerPosition gunnerSpell1gravel;
    [SerializeField] SpriteRenderer spell1bg;
    [SerializeField] GameObject standJumpAttack1;
    /// <summary>
    /// Created by AnimSpell1JumpAttack; AnimSpell1JumpAttackExit later triggers its attack, so
    /// those two must run in that order.
    /// </summary>
    GameObject standJumpAttack1_s;

    //==============================FirstAttackList=========================================//
    public override void Awake()
    {
        base.Awake();

        // Two timers: index 0 gates the hand spell (action 3) and index 1 gates the move attack
        // (action 1).
        SetAttackTimerNum(2);
    }

    void Start()
    {
        SetTriggerIntro1();

        GetCharID();

        // For example, initPosition.x = 20 gives midPointX = 12.5.
        midPointX = initPosition.x - 7.5f;
    }

    //自動執行AI判斷 action = 0:none 1:MoveAttack 2:JumpAttack 3:pushHandAttack
    public override void AutoDecision()
    {
        if (sleep)  return;     //NPC指示原地等待無法動作
        if (!DecAction) return; //雙重保險0.5秒間隔內不能做其他決定

        // The 99% block also schedules a second line six seconds later, through PlayNextPart, when
        // charID is 2.
        if (CurrentHP < MaximumHP * 0.99f && !se99)
        {
            se99 = !se99;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(152);
            if (charID == 2) StartCoroutine(PlayNextPart());

        }

        // This line is only for charID 2; for other characters se70 stays false and the check
        // repeats without effect.
        if (CurrentHP < MaximumHP * 0.70f && !se70 && charID == 2)
        {
            se70 = !se70;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[6]);
            Singleton<DialogueBox>.Instance.StartDialogue(159);

        }

        if (CurrentHP < MaximumHP * 0.3f && !se30)
        {
            se30 = !se30;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
            Singleton<DialogueBox>.Instance.StartDialogue(157);

        }

        // The phase change happens once: currentState moves to 1 and the -2 marker forces Spell2
        // as the very next action.
        if (CurrentHP < MaximumHP * 0.50f && currentState == 0)
        {
            currentState = 1;

            actionSelect = -2;
        }

        // Closes the spell mask, and with it the Spell1 counter in GetDamage, whenever attack
        // timer 0 is under 4.
        if (attackTimer[0] < 4.0f)
        {
            SetMask(false);
        }



        //----------------------Logic------------------------//
        if (actionSelect == -2)
        {
            actionSelect = 5;
        }
        else if (attackTimer[1] == 0)
        {
            // The timer is rearmed before acting, so this branch is not picked again on the next
            // decision.
            attackTimer[1] = attackSpeed[1];
            actionSelect = 1;
        }
        else if (attackTimer[0] == 0)
        {
            attackTimer[0] = attackSpeed[0];
            actionSelect = 3;
        }
        else if (actionSelect == 0)
        {
            actionSelect = 2;
        }
        else if (actionSelect == 2)
        {
            actionSelect = 4;
        }
        else
        {
            actionSelect = 0;
        }

        //------------------------------------------------//
        //Idle
        if (actionSelect == 0)
        {
            // Phase 0 uses Attack1 within 3 units and Attack from farther away; phase 1 always
            // uses Attack2.
            if (currentState == 0)
            {
                LookAtTarget(AlertTarget);

                float dis2P = DistanceAbsX(AlertTarget.transform.position);
                if (dis2P < 3)
                {
                    SetTriggerAttack1();
                }
                else
                {
                    SetTriggerAttack();
                }
            }
            else if (currentState == 1)
            {

                SetTriggerAttack2();

            }
            return;
        }

        //MoveAttack
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerMoveAttack();
            return;
        }

        //JumpAttack
        else if (actionSelect == 2)
        {
            LookAtTarget(AlertTarget);
            SetTriggerJumpAttack();
            return;
        }

        //HandAttack
        else if (actionSelect == 3)
        {
            SetTriggerSpell();
            return;
        }

        //JumpJump
        else if (actionSelect == 4)
        {
            LookAtTarget(AlertTarget);
            SetTriggerJumpJump();
            return;
        }

        //Spell2
        else if (actionSelect == 5)
        {
            // Closing the mask first keeps GetDamage from turning a hit during Spell2 into the
            // Spell1 counter.
            SetMask(false);
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(155);
            SetTriggerSpell2();
        }
    }

    public override void UpdateAction()
    {
        //------------------------------------------------//
        if (currentAction == Action.attack)
        {
            //第一步 衝刺攻擊
            if (actionStep == 0)
            {
                // DashTowardsPlayer returns true on arrival; clearing currentAction stops later
                // calls from dashing again before the follow-up trigger plays.
                bool arrive = DashTowardsPlayer(-1, 2.0f);
                if (arrive)
                {
                    currentAction = Action.none;

                    SetTriggerAttack1();
                }
            }
        }

        else if (currentAction == Action.jumpJump)
        {
            //第一步 衝刺攻擊
            if (actionStep == 0)
            {
                bool arrive = DashTowardsPlayer(-1, 2.0f);
                if (arrive)
                {
                    currentAction = Action.none;

                    SetTriggerJumpJump2();
                }
            }
        }

        else if (currentAction == Action.spell)
        {
            // Entered from AnimSpell1Exit when the player was 3 or more units away; it ends in the
            // same JumpAttack1 that the close case triggers directly.
            if (actionStep == 0 && DashTowardsPlayer(-3, 1.0f))
            {
                currentAction = Action.none;
                SetTriggerJumpAttack1();
            }
        }
    }

    //=========================================覆蓋=============================================//
    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
    {
        //---------------------移動防禦--------------------//
        if (DecAction && moveAttackShield)
        {
            // The shield absorbs one hit: it is cleared first, and neither branch applies damage.
            moveAttackShield = false;

            // When facing the attacker, the boss blinks 3 units behind the player. Otherwise it
            // teleports to the far side of midPointX from the player: with midPointX 12.5 and the
            // player at 15, the boss lands at 4.5.
            if(IsFacingV2(AlertTarget.transform.position))
            {
                Blink(3);
                SetTriggerMoveAttack1();
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(moveSE, transform.position);
                gunnerMoveEffect.Fire();

                if (AlertTarget.transform.position.x > midPointX)
                {
                    transform.position = new Vector2((midPointX - 8.0f), initPosition.y);
                }
                else
                {
                    transform.position = new Vector2((midPointX + 8.0f), initPosition.y);
                }

                gunnerMoveEffect.Fire();
                LookAtTarget(AlertTarget);
                SetTriggerMoveAttack2();
            }
        }
        //-----------------------對嘴--------------------//
        else if (DecAction && getDamageTrigger)
        {
            // A hit while the spell mask is up also deals no damage: the current action is
            // dropped, the mask closed, and the boss blinks behind the player into Spell1.
            currentAction = Action.none;
            SetMask(false);
            Blink(3);
            SetTriggerSpell1();
        }
        else
        {
            GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
        }
    }

    //========================================functions==============================================//
    //透一片片
    void SetMask(bool on)
    {
        // Keeps getDamageTrigger and the visible mask in step, so GetDamage's counter branch is
        // open exactly while the mask is shown.
        getDamageTrigger = on;
        spellMask.SetActive(on);
    }

    //閃現
    void Blink(float distance)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(moveSE, transform.position);
        gunnerMoveEffect.Fire();

        // The boss lands distance units behind the player's facing side, at ground height.
        if (AlertTarget.GetComponent<Unit>().isFacingRight)
        {
            // For example, a player at x 10 facing right with distance 3 puts the boss at x 7.
            transform.position = new Vector2(AlertTarget.transform.position.x - distance, initPosition.y);
        }
        else
        {
            transform.position = new Vector2(AlertTarget.transform.position.x + distance, initPosition.y);
        }

        gunnerMoveEffect.Fire();
        LookAtTarget(AlertTarget);
    }

    //========================================Animation==============================================//
    //開始動畫
    void AnimIntro()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("cavaliere");
        // Uses the same background effect at spell1P as AnimSpell1bg1.
        gunnerSpell1bg1.transform.position = spell1P.position;
        gunnerSpell1bg1.Fire();
    }

    //進場
    void AnimMoveOut()
    {
        transform.position = new Vector2(initPosition.x, initPosition.y + 20);
    }

    //MoveAttack1移動位置
    void AnimAttackMove()
    {
        // Sets currentAction to attack, which UpdateAction runs as a dash toward the player ending
        // in Attack1.
        ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 10.0f, Target.self, 0, 0, Action.attack);
    }

    //Attack2移動位置
    void AnimAttack2Move()
    {

        Blink(3);
        SetTriggerAttack1();
    }

    //--------------移動防禦--------------//
    void AnimMoveAttackEnter()
    {
        moveAttackShield = true;
    }

    void AnimMoveAttackExit()
    {
        moveAttackShield = false;
    }
    //--------------炸地--------------//
    void AnimJumpAttackMove()
    {
        Blink(1.5F);
    }

    //--------------跳起來--------------//
    void AnimJumpJumpMove()
    {
        // Facing and within 2.5 units, or not facing at all, goes straight to JumpJump2. Facing
        // but farther plays JumpJump3 and hands over to UpdateAction's jumpJump dash, which also
        // ends in JumpJump2.
        if (IsFacingV2(AlertTarget.transform.position))
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 2.5)
            {
                SetTriggerJumpJump2();
            }
            else
            {
                SetTriggerJumpJump3();
                ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, 5.0f, Target.self, 0, 0, Action.jumpJump);
            }
        }
        else
        {
            SetTriggerJumpJump2();
        }
    }

    void AnimJumpJumpAttack()
    {
        // JumpJump1 plays only when the catch damager reports a catch; the catch flag is reset on
        // every call, so each attack starts from false.
        if (damagerCatch.GetCatch())
        {
            SetTriggerJumpJump1();
        }
        damagerCatch.SetCatch(false);
    }

    void AnimJumpJumpThrow()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[2], transform.position);
        // Throw knockback is 20 when facing right and -20 when facing left.
        jumpJumpThrow.SetKnockbackX(isFacingRight ? 20 : -20);
    }

    //--------------攻擊2--------------//
    void AnimSpellMask()
    {
        SetMask(true);
    }

    void AnimSpell1bg1()
    {
        gunnerSpell1bg1.transform.position = spell1P.position;
        gunnerSpell1bg1.Fire();
    }

    void AnimSpell1Shake()
    {
        CameraShake(2.0f, 0.2f);
    }

    void AnimSpell1Gravel()
    {
        spell1bg.color = new Color(1, 1, 1, 1);
        gunnerSpell1gravel.transform.position = spell1P.position;
        gunnerSpell1gravel.Fire();
        // The collider stays disabled from here until AnimSpell1JumpAttackExit re-enables it.
        boxCollider2D.enabled = false;
    }

    void AnimSpell1Exit()
    {
        // Within 3 units the jump attack starts at once; otherwise the approach is handed to
        // UpdateAction's spell branch.
        float dis2P = DistanceAbsX(AlertTarget.transform.position);
        if (dis2P < 3)
        {
            LookAtTarget(AlertTarget);
            SetTriggerJumpAttack1();
        }
        else
        {
            ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.move, Target.alertTarget, -3.0f, Target.self, 0, 0, Action.spell);
        }
    }

    void AnimSpell1JumpAttack()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossAction[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(156);
        // Spawns 1.5 units left of the player at the player's height; a player at (10, 2) gives
        // (8.5, 2).
        Vector2 pos = new Vector2(AlertTarget.transform.position.x - 1.5f, AlertTarget.transform.position.y);
        standJumpAttack1_s = Instantiate(standJumpAttack1, pos, Quaternion.identity);

        PlayerBeTheWorld(3.5f);
    }

    void AnimSpell1JumpAttackExit()
    {
        // Reverses AnimSpell1Gravel by hiding the background and restoring the collider, and
        // rearms timer 1 so the move attack cannot be chosen right after the spell.
        spell1bg.color = new Color(1, 1, 1, 0);
        gunnerSpell1bg1Exit.transform.position = spell1P.position;
        gunnerSpell1bg1Exit.Fire();
        standJumpAttack1_s.GetComponent<Animator>().SetTrigger("attack");

        boxCollider2D.enabled = true;
        attackTimer[1] = attackSpeed[1];
    }

    //=========================================IntroAndDeath=============================================//
    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("diavolo");
        Singleton<LevelManager>.Instance.IHaveVictoryAnim(this);

        SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(150);

        sliderAnim.SetTrigger("Intro");
    }

    public override void Victory()
    {
        base.Victory();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        Singleton<DialogueBox>.Instance.StartDialogue(154);
    }

    public override void Deathrattle()
    {
        // Keeps x but resets y to ground height, undoing any height left from jumps or
        // AnimMoveOut.
        transform.position = new Vector2(transform.position.x, initPosition.y);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        Singleton<DialogueBox>.Instance.StartDialogue(151);
    }

    IEnumerator PlayNextPart()
    {
        yield return new WaitForSeconds(6.0f);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(153);
    }
}
