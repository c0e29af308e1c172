/*
 * Runs a boss that spends its first three decisions on a single heart attack and then loops a
 * fixed series of attacks while a timed staff-sprite sequence plays. AutoDecision sets
 * actionSelect from currentState and fires the matching animation trigger. The Anim* methods run
 * as animation events: they spawn or reuse heart objects, fire gunners and teleport the boss.
 * UpdateAction only moves the boss during jumpJump until it arrives. GetDamage turns accumulated
 * damage into coins, one per 10 points, and then passes the damage to the base handler.
 */
using System.Collections;
using UnityEngine;

public class AIMeng : AI
{
    #region Sound
    [Header("AIMeng")]
    [SerializeField] private AudioClip[] bossAction;
    #endregion

    #region Attack

    /// <summary>
    /// Heart prefabs. AnimAttackFire uses index 0, and AnimAttack1Fire instantiates index 1 twice.
    /// </summary>
    [SerializeField] private GameObject[] attackHeart;
    /// <summary>
    /// Spawn points: index 0 is for the single heart, and indices 1 and 2 are for the paired
    /// hearts.
    /// </summary>
    [SerializeField] private Transform[] attackPoint;
    [SerializeField] private Animator stave;
    [SerializeField] private GunnerVelocity gunnerBox;
    /// <summary>
    /// Indexed by the argument of AnimJumpJumpFire, so animation events may only pass indices
    /// within this array.
    /// </summary>
    [SerializeField] private GunnerVelocity[] gunnerJumpJump;

    /// <summary>
    /// Damage carried between hits that has not yet made a full coin. The modulo in GetDamage keeps
    /// it below dmgToCoin.
    /// </summary>
    private int getDmg = 0;
    private readonly int dmgToCoin = 10;
    /// <summary>
    /// Cached heart instances. Each is created on first use and afterwards moved and reactivated.
    /// Slots 1 and 2 are always filled together.
    /// </summary>
    private GameObject[] _attackHeart = new GameObject[3];

    #endregion

    [SerializeField] private GunnerVelocity gunnerCoin;

    /// <summary>
    /// Counts phase-0 decisions. On the third one the boss switches to state 1.
    /// </summary>
    private int state1Times = 0;
    private readonly Vector2 outP = new Vector2(30, 20);
    private readonly Vector2 midP = new Vector2(12.5f, 7);

    [SerializeField] private Sprite[] staff;
    [SerializeField] private SpriteRenderer staffSpriteRenderer;
    /// <summary>
    /// The first eight staff sprites alternate between index 0 and index 1. From the ninth sprite
    /// on, index 2 is used.
    /// </summary>
    private Vector2[] staffV2 = { new Vector2(5, 8), new Vector2(20, 8), new Vector2(12.5f, 8) };
    /// <summary>
    /// Index of the next staff sprite. The sequence stops once it reaches 13, so staff must hold at
    /// least 13 sprites.
    /// </summary>
    private int staffNum = 0;
    private bool staffLeft = true;

    public override void AutoDecision()
    {
        // While DecAction is false nothing changes, and that includes state1Times.
        if (!DecAction) return;

        #region State

        if (currentState == 0)
        {
            actionSelect = 0;
            state1Times++;
            // On the third call the state switches and the staff loop starts, but action 0 still
            // plays on this call.
            if (state1Times == 3)
            {
                currentState = 1;
                StartStaff();
            }
        }
        else if (currentState == 1)
        {
            // Phase 1 cycle: after action 0 it picks 2 once, then loops 3, 1, 4. Any other
            // previous value, such as 2, leads to 3. Trace: 0 -> 2 -> 3 -> 1 -> 4 -> 3.
            if (actionSelect == 0) actionSelect = 2;
            else if (actionSelect == 3) actionSelect = 1;
            else if (actionSelect == 1) actionSelect = 4;
            else if (actionSelect == 4) actionSelect = 3;
            else actionSelect = 3;
        }

        #endregion

        #region Action

        if (actionSelect == 0)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack1();
        }
        else if (actionSelect == 2)
        {
            // Faces outP, the point that AnimFlyOut moves the boss to.
            LookAtVector2(outP);
            SetTriggerMoveAttack();
        }
        else if (actionSelect == 3)
        {
            SetTriggerJumpAttack();
        }
        else if (actionSelect == 4)
        {
            SetTriggerJumpJump();
        }
        else if(actionSelect == 5)
        {
            SetTriggerSpell();
        }

        #endregion
    }

    public override void UpdateAction()
    {
        if(currentAction == Action.jumpJump)
        {
            if (actionStep == 0)
            {
                // Steps toward actionPoint each frame, using the point set up in AnimFlyJumpJump.
                // Once StraightTowardsV2 returns true, the boss goes back to idle.
                if (StraightTowardsV2(actionPoint, 1, 0))
                {
                    ActionToIdle();
                }
            }
        }
    }

    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
    {
        getDmg += dmg;
        // Integer division. For example, with 7 carried over and a 25-point hit, getDmg becomes
        // 32, so three coins fire and the modulo keeps 2.
        if (getDmg / dmgToCoin > 0)
        {
            for (int i = 0; i < (getDmg / dmgToCoin); i++)
            {
                // Each coin gets its own random angle: 100 to 119 when facing the attacker, 60 to
                // 79 otherwise.
                if (IsFacingV2(attackerV2))
                {
                    gunnerCoin.shootAngle = Random.Range(100, 120);
                }
                else
                {
                    gunnerCoin.shootAngle = Random.Range(60, 80);
                }
                gunnerCoin.Fire(isFacingRight, null);
            }
        }
        getDmg %= dmgToCoin;
        // The base handler still receives the full dmg, so the coins do not reduce the damage
        // taken.
        GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);
    }

    #region Animation

    private void AnimAttackFire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[0], transform.position);
        // Only the first call instantiates the heart. Later calls move the cached object to the
        // spawn point and reactivate it.
        if (_attackHeart[0] == null)
        {
            _attackHeart[0] = Instantiate(attackHeart[0], attackPoint[0].position, Quaternion.identity);
        }
        else
        {
            _attackHeart[0].transform.position = attackPoint[0].position;
            _attackHeart[0].SetActive(true);
        }
    }

    private void AnimAttack1Fire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossAction[0], transform.position);
        if (_attackHeart[1] == null)
        {
            // Both paired hearts come from prefab attackHeart[1]. Slot 1 alone decides for both,
            // because they are created together.
            _attackHeart[1] = Instantiate(attackHeart[1], attackPoint[1].position, Quaternion.identity);
            _attackHeart[2] = Instantiate(attackHeart[1], attackPoint[2].position, Quaternion.identity);
        }
        else
        {
            _attackHeart[1].transform.position = attackPoint[1].position;
            _attackHeart[2].transform.position = attackPoint[2].position;
            _attackHeart[1].SetActive(true);
            _attackHeart[2].SetActive(true);
        }
    }

    private void AnimMoveAttack()
    {
        stave.SetTrigger("on");
    }

    private void AnimJumpAttack()
    {
        // The box gunner gets the alert target's transform along with the boss's facing.
        gunnerBox.Fire(isFacingRight, AlertTarget.transform);
    }

    private void AnimJumpJumpFire(int i)
    {
        // Fires with false facing, whichever way the boss faces.
        gunnerJumpJump[i].Fire(false, null);
    }

    private void AnimFlyOut()
    {
        transform.position = outP;
    }

    private void AnimFlyIn()
    {
        // Integer Random.Range gives -17 to 1. The boss lands 1 unit below initPosition, between
        // 17 to its left and 1 to its right.
        transform.position = new Vector2(initPosition.x + Random.Range(-17, 2), initPosition.y - 1);
    }

    private void AnimFlyMid()
    {
        transform.position = midP;
    }

    private void AnimFlyThrow()
    {
        // Places the boss 17 left of and 1 above initPosition, then turns it toward outP.
        transform.position = new Vector2(initPosition.x - 17, initPosition.y + 1);
        LookAtVector2(outP);
    }


    private void AnimFlyJumpJump()
    {
        transform.position = new Vector2(initPosition.x + 6, initPosition.y - 3.5f);
        // Starts the jumpJump action relative to the alert target. UpdateAction then moves the
        // boss each frame until it arrives.
        ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 30, Target.self, 0, 0, Action.jumpJump);
    }

    private void StartStaff()
    {
        // Each step places and shows one of 13 sprites and schedules the next through CD. Index 12
        // gets the end trigger, and the call after it returns at once.
        if (staffNum == 13) return;

        // Sprites 8 to 12 sit at the center point. Sprites 0 to 7 alternate, starting at
        // staffV2[0] because staffLeft begins true.
        if (staffNum >= 8) staffSpriteRenderer.gameObject.transform.position = staffV2[2];
        else
        {
            if (staffLeft) staffSpriteRenderer.gameObject.transform.position = staffV2[0];
            else staffSpriteRenderer.gameObject.transform.position = staffV2[1];
        }
        staffLeft = !staffLeft;
        staffSpriteRenderer.sprite = staff[staffNum];

        if (staffNum == 12) staffSpriteRenderer.gameObject.GetComponent<Animator>().SetTrigger("end");
        else staffSpriteRenderer.gameObject.GetComponent<Animator>().SetTrigger("on");
        staffNum++;

        StartCoroutine(CD());
    }

    private IEnumerator CD()
    {
        // Six seconds between staff steps, so the 13 sprites span 72 seconds after the first.
        yield return new WaitForSeconds(6);
        StartStaff();
    }


    public override void BossIntroEnter()
    {
        // Switches background music before the intro animation is triggered.
        PersistentSingleton<SoundManager>.Instance.PlayBGM("Roundabout");

        SetTriggerIntro();
    }

    #endregion
}
