/*
 * Runs a boss fight through two loops. AutoDecision picks the next move from currentState and
 * actionSelect, then starts either an animation trigger or a queued approach. UpdateAction
 * advances that approach each frame and fires the follow-up trigger once the movement target is
 * reached. Animation events (the Anim* methods) do the shooting, catching, spawning and scripted
 * teleports at set frames. Below 80% HP an intro phase spawns a separate photo enemy and keeps
 * spawning a homing bullet until that enemy's HP reaches zero. Below 30% HP a one-off spell resets
 * the boss's and the player's positions and HP.
 */
using UnityEngine;
using System.Collections;

public class AIKosakuKawajiri : AI
{
    [Header("AIKosakuKawajiri")]
    [SerializeField]
    private AudioClip[] bossSE;
    [SerializeField]
    private AudioClip[] bossSpell;
    [SerializeField]
    private Animator sliderAnim;
    [SerializeField]
    private Damager damagerAttack;
    [SerializeField]
    private GunnerVelocity[] gunnerMoveAttack;

    [SerializeField]
    private DamagerCatch jumpAttackCatch;
    [SerializeField]
    private GunnerVelocity[] gunnerJumpJump;
    /// <summary>
    /// Rolled as 0, 1 or 2 before each jumpJump. AnimJumpJumpFire fires gunner 0 for the event
    /// whose index matches it, and gunner 1 for the other events.
    /// </summary>
    private int jumpJumpBomb;

    [SerializeField]
    private Animator spellAnim;
    [SerializeField]
    private GunnerVelocity[] gunnerStars;
    [SerializeField]
    private Transform[] spellP;

    [SerializeField]
    private AIKosakuKawajiriPhoto aIKosakuKawajiriPhoto;
    /// <summary>
    /// The spawned photo instance. UpdateAction reads its CurrentHP while photoing is true, so it
    /// is assigned before that flag is set.
    /// </summary>
    private AIKosakuKawajiriPhoto _aIKosakuKawajiriPhoto;
    [SerializeField]
    private AIKosakuKawajiriBullet aIKosakuKawajiriBullet;
    /// <summary>
    /// The bullet currently alive. Unity's overloaded == treats a destroyed object as null, which
    /// is what lets UpdateAction start the next Intro1 firing.
    /// </summary>
    private AIKosakuKawajiriBullet _aIKosakuKawajiriBullet;

    private bool photoing;
    /// <summary>
    /// Three points relative to initPosition, set in Start. [0] is the walk target, the bullet
    /// spawn and the return spot. [1] is the boss's perch during the photo phase and the spell. [2]
    /// is where the photo spawns.
    /// </summary>
    private Vector2[] photoV2 = new Vector2[3];

    /// <summary>
    /// True from the Intro1 trigger until its fire event, so a pending animation is not triggered
    /// twice.
    /// </summary>
    private bool intro1Firing;

    [SerializeField]
    private GunnerPosition gunnerBomb;

    void Start()
    {
        GetCharID();

        // Example: with initPosition (0, 0) the points are (9, 0), (6, 25) and (-22, 4).
        photoV2[0] = new Vector2(initPosition.x + 9, initPosition.y);
        photoV2[1] = new Vector2(initPosition.x + 6, initPosition.y + 25);
        photoV2[2] = new Vector2(initPosition.x - 22, initPosition.y + 4);
    }

    public override void AutoDecision()
    {
        // No state change or action choice happens in frames where sleep is set or DecAction is
        // false.
        if (sleep)
        {
            return;
        }
        if (!DecAction)
        {
            return;
        }

        if (currentState == 0)
        {
            // State 0 becomes state 1 below 80% HP. The state-1 branch later in this same call
            // then selects intro1.
            if (HpLessThan(0.8f))
            {
                currentState = 1;
            }
        }

        // state3
        if (currentState == 3)
        {
            // State 3 is set only by the spell branch below. The next decision after the spell
            // moves it to 4 and plays the post-spell line, then falls through to the normal cycle
            // for states 2 and above.
            currentState = 4;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
            Singleton<DialogueBox>.Instance.StartDialogue(211);
        }
        else if (currentState == 4)
        {
            // State 5 picks actions exactly as state 4 does. Only the voice and dialogue played on
            // entry differ.
            if (HpLessThan(0.5f))
            {
                currentState = 5;
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[5]);
                Singleton<DialogueBox>.Instance.StartDialogue(213);
            }
        }

        // 行动选择
        // state0
        if (currentState == 0)
        {
            // Cycles 0 → 1 → 2 → 0. Any other leftover value, such as 5, maps to 0.
            if (actionSelect == 0)
            {
                actionSelect = 1;
            }
            else if (actionSelect == 1)
            {
                actionSelect = 2;
            }
            else
            {
                actionSelect = 0;
            }
        }
        // state1
        if (currentState == 1)
        {
            // State 1 always selects the intro1 sequence. Only the photo's defeat in UpdateAction
            // moves the boss on to state 2.
            actionSelect = 5;
        }
        // state>=2
        if (currentState >= 2)
        {
            // The spell fires at most once. It needs state 2, HP below 30% and a living player,
            // and setting state 3 keeps this branch from matching again.
            if (currentState == 2 && HpLessThan(0.3f) && AlertTarget.GetComponent<PlayerControl>().CurrentHP > 0)
            {
                currentState = 3;
                actionSelect = 4;
            }
            else
            {
                // Cycles 0 → 1 → 2 → 3 → 0. Leftover values, such as 4 after the spell, map to 0.
                if (actionSelect == 0)
                {
                    actionSelect = 1;
                }
                else if (actionSelect == 1)
                {
                    actionSelect = 2;
                }
                else if (actionSelect == 2)
                {
                    actionSelect = 3;
                }
                else
                {
                    actionSelect = 0;
                }
            }
        }

        // 执行行动
        // attack
        if (actionSelect == 0)
        {
            // Within 4 units the boss attacks on the spot. Otherwise it queues an approach, and
            // the attack branch of UpdateAction triggers the attack when the dash reports arrival.
            if (DistanceAbsX(AlertTarget.transform.position) < 4f)
            {
                LookAtTarget(AlertTarget);
                SetTriggerAttack();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.move, AI.Target.alertTarget, -2f, AI.Target.self, 0f, 0, AI.Action.attack);
            }
        }
        // moveAttack
        else if (actionSelect == 1)
        {
            // If the target is closer than 2 units, the boss first rises and falls through the
            // moveAttack steps in UpdateAction, then fires. From farther away it fires at once.
            if (DistanceAbsX(AlertTarget.transform.position) < 2f)
            {
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, -3f, AI.Target.self, 2f, 0, AI.Action.moveAttack);
            }
            else
            {
                LookAtTarget(AlertTarget);
                SetTriggerMoveAttack();
            }
        }
        // jumpAttack
        else if (actionSelect == 2)
        {
            if (DistanceAbsX(AlertTarget.transform.position) < 4f)
            {
                LookAtTarget(AlertTarget);
                SetTriggerJumpAttack();
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.move, AI.Target.alertTarget, -2f, AI.Target.self, 0f, 0, AI.Action.jumpAttack);
            }
        }
        // jumpJump
        else if (actionSelect == 3)
        {
            // Picks which of the upcoming jump shots is the bomb before the jump starts.
            // Random.Range(0, 3) yields 0, 1 or 2.
            jumpJumpBomb = Random.Range(0, 3);

            // Runs through the jumpJump steps of UpdateAction: rise, fall, then the Ground
            // trigger.
            ActionMoveTowardsTargetOffsetBoss(AI.Target.alertTarget, AI.Action.jump, AI.Target.self, -3f, AI.Target.self, 6f, 0, AI.Action.jumpJump);
        }
        // spell
        else if (actionSelect == 4)
        {
            SetTriggerSpell();
        }
        // intro1
        else if (actionSelect == 5)
        {
            // Walks to photoV2[0]. The intro1 branch of UpdateAction then moves the boss to
            // photoV2[1] and spawns the photo.
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(206);

            ActionMoveTowardsV2(photoV2[0], AI.Action.move, photoV2[0], 0, AI.Action.intro1);
        }
    }

    public override void UpdateAction()
    {
        // The photo phase is checked every frame, independent of whichever action is current.
        if (photoing)
        {
            // When the photo is defeated, the boss returns to photoV2[0], enters state 2 (the
            // normal cycle) and idles.
            if (_aIKosakuKawajiriPhoto.CurrentHP <= 0)
            {
                photoing = false;
                transform.position = photoV2[0];
                currentState = 2;
                SetTriggerIdle();
            }
            else if (_aIKosakuKawajiriBullet == null)
            {
                // A new Intro1 starts only after the previous bullet is gone and no earlier
                // trigger still waits for its fire event.
                if (!intro1Firing)
                {
                    intro1Firing = true;
                    SetTriggerIntro1();
                }
            }
        }

        if (currentAction == AI.Action.attack)
        {
            if (actionStep == 0)
            {
                // currentAction is cleared before the trigger so this branch does not fire the
                // attack again on the next frame.
                if (DashTowardsPlayer(-2, 1f))
                {
                    currentAction = AI.Action.none;
                    SetTriggerAttack();
                }
            }
        }
        else if (currentAction == AI.Action.moveAttack)
        {
            // 抬升
            if (actionStep == 0)
            {
                // Step 0 rises to the point queued in AutoDecision with offset 2. Reaching it
                // queues step 1 with offset -2 for the fall.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.none, AI.Target.self, -3f, AI.Target.self, -2f, 1, AI.Action.moveAttack);
                }
            }
            // 下降
            else if (actionStep == 1)
            {
                // When the fall ends, the action is cleared and the shot is triggered.
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = AI.Action.none;
                    SetTriggerMoveAttack();
                }
            }
        }
        else if (currentAction == AI.Action.jumpAttack)
        {
            if (actionStep == 0)
            {
                if (DashTowardsPlayer(-2, 1f))
                {
                    currentAction = AI.Action.none;
                    SetTriggerJumpAttack();
                }
            }
        }
        else if (currentAction == AI.Action.jumpJump)
        {
            // 抬升
            if (actionStep == 0)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    // Same rise-and-fall pattern as moveAttack, with offsets 6 and -6. The fall
                    // ends in Ground instead of an attack.
                    ActionMoveTowardsTargetOffsetBoss(AI.Target.none, AI.Action.jumpJump, AI.Target.self, -3f, AI.Target.self, -6f, 1, AI.Action.jumpJump);
                }
            }
            // 下降
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 1f))
                {
                    currentAction = AI.Action.none;
                    SetTriggerGround();
                }
            }
        }
        // intro1
        else if (currentAction == AI.Action.intro1)
        {
            if (actionStep == 0)
            {
                // On reaching photoV2[0], the boss moves to photoV2[1] and the photo spawns at
                // photoV2[2]. photoing is set only after the instance is assigned, because the
                // photo-phase check reads its HP.
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = AI.Action.none;
                    transform.position = photoV2[1];

                    _aIKosakuKawajiriPhoto = Instantiate(aIKosakuKawajiriPhoto, photoV2[2], Quaternion.identity);
                    photoing = true;
                }
            }
        }
    }

    private void AnimAttackClear()
    {
        // Animation event for the melee. It empties the damager's ignore list so the next hit
        // window starts fresh.
        damagerAttack.ClearIgnoreList();
    }
    private void AnimMoveAttackFire()
    {
        // 发射子弹
        if (DistanceAbsX(AlertTarget.transform.position) < 12f)
        {
            gunnerMoveAttack[1].Fire(isFacingRight);
        }
        else
        {
            gunnerMoveAttack[0].Fire(isFacingRight);
        }
    }

    private void AnimJumpAttackCheck()
    {
        // Reads and then resets the catch flag, so a catch counts for this check only. A catch
        // branches into JumpAttack1.
        if (jumpAttackCatch.GetCatch())
        {
            SetTriggerJumpAttack1();
        }
        jumpAttackCatch.SetCatch(false);
    }
    private void AnimJumpAttackBomb()
    {
        // Moves the bomb gunner onto the player before firing, so the shot appears at the player's
        // position.
        gunnerBomb.transform.position = AlertTarget.transform.position;
        gunnerBomb.Fire(true);
    }

    private void AnimJumpJumpFire(int i)
    {
        // i comes from the animation event and is matched against the roll made in AutoDecision.
        if (i == jumpJumpBomb)
        {
            gunnerJumpJump[0].Fire(isFacingRight, AlertTarget.transform);
        }
        else
        {
            gunnerJumpJump[1].Fire(isFacingRight, AlertTarget.transform);
        }
    }

    private void AnimSpell(int i)
    {
        // Animation events call this with steps 0 to 4. Steps 0, 1 and 3 play a voice line and
        // dialogue, step 2 starts the star barrage, and step 4 resets the arena.
        if (i == 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSpell[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(207);
        }
        else if (i == 1)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSpell[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(208);
        }
        else if (i == 2)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSpell[2]);

            // Step 2 moves the boss to photoV2[1], calls PlayerBeTheWorld for 5, plays the spell
            // animation and starts the star coroutine.
            transform.position = photoV2[1];

            PlayerBeTheWorld(5f);

            spellAnim.SetTrigger("Spell");
            StartCoroutine(FlickerStar());
        }
        else if (i == 3)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSpell[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(209);
        }
        else if (i == 4)
        {
            // Step 4 puts the boss at spellP[1] with full HP and turns it toward spellP[0]. It
            // then moves the player to spellP[0], sets the player's HP to this boss's MaximumHP
            // and makes the player face right.
            transform.position = spellP[1].position;
            UpdataHP(MaximumHP);

            LookAtVector2(spellP[0].position);
            AlertTarget.transform.position = spellP[0].position;
            AlertTarget.GetComponent<PlayerControl>().UpdataHP(MaximumHP);
            AlertTarget.GetComponent<PlayerControl>().SetFacingRight(true);
        }
    }
    /// <summary>
    /// Cached once and reused for every yield instead of creating a new wait object each time.
    /// </summary>
    readonly WaitForSeconds wfsStar = new WaitForSeconds(0.05f);
    private IEnumerator FlickerStar()
    {
        // The deadline is checked once per round. Each round fires four gunners at random angles
        // from 0 to 359, 0.05 s apart, so one round takes about 0.2 s and 3 s gives roughly 15
        // rounds.
        float flickerStop = Time.time + 3f;
        while (Time.time < flickerStop)
        {
            gunnerStars[0].shootAngle = Random.Range(0, 360);
            gunnerStars[0].Fire(true);
            yield return wfsStar;

            gunnerStars[1].shootAngle = Random.Range(0, 360);
            gunnerStars[1].Fire(true);
            yield return wfsStar;

            gunnerStars[2].shootAngle = Random.Range(0, 360);
            gunnerStars[2].Fire(true);
            yield return wfsStar;

            gunnerStars[3].shootAngle = Random.Range(0, 360);
            gunnerStars[3].Fire(true);
            yield return wfsStar;
        }
    }

    private void AnimIntro1Fire()
    {
        // The flag is cleared first so UpdateAction can trigger again. A bullet spawns at
        // photoV2[0] only while the photo still has HP.
        intro1Firing = false;
        if (_aIKosakuKawajiriPhoto.CurrentHP > 0)
        {
            _aIKosakuKawajiriBullet = Instantiate(aIKosakuKawajiriBullet, photoV2[0], Quaternion.identity);
        }
    }

    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("KosakuKawajiri");
        // charID comes from GetCharID in Start. Value 0 gets Intro2 with clip 1 and dialogue 202,
        // and any other value gets Intro with clip 0 and dialogue 200.
        switch (charID)
        {
            case 0:
                SetTriggerIntro2();
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
                Singleton<DialogueBox>.Instance.StartDialogue(202);
                break;
            default:
                SetTriggerIntro();
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(200);
                break;
        }

        sliderAnim.SetTrigger("Intro");
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(210);

        // Returns the boss to its starting height and keeps its x.
        transform.position = new Vector2(transform.position.x, initPosition.y);
    }
}
