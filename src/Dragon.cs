/*
 * Drives a serpent boss whose movement follows chains of scene waypoints. AutoDecision picks a
 * move by phase, teleports to the first waypoint of that move's array, collapses the body with
 * dragonBody.BodyBall, and starts at actionStep 1. UpdateAction then moves root toward
 * waypoint[actionStep] at moveSpeed each frame, advances on arrival, fires or triggers at fixed
 * steps, and calls ActionToIdle at each array's last index. Phases change at HP below 600 and
 * below 350. Death drifts root upward from Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dragon : AI
{
    [Header("Dragon")]
    
    public DragonBody dragonBody;
    public AudioClip[] bossSE;
    public Transform root;
    public Transform[] introP;
    public Transform[] attackL;
    public Transform[] attackR;
    public Transform[] moveAttack;
    public Transform[] jumpAttack;
    public Transform[] jumpJump;
    public Transform[] spell;
    public Transform[] spell1;
    public GameObject[] cross;
    public GunnerPosition gunnerAttack;
    public Transform[] attackShootPointL;
    public Transform[] attackShootPointR;
    /// <summary>
    /// Only x is overwritten, in AnimJumpAttack; the fixed y of 3 is a world height because the
    /// value is assigned to shootPoint.position.
    /// </summary>
    private Vector2 jumpAttackShootPoint = new Vector2(0, 3);
    /// <summary>
    /// Reset to 0 by AutoDecision and advanced by each AnimAttack call. attackShootPointL and
    /// attackShootPointR need one entry per call within a single attack.
    /// </summary>
    private int attackTime;
    /// <summary>
    /// Chosen in AutoDecision and read by both UpdateAction and AnimAttack, so the path and the
    /// shoot points come from the same side.
    /// </summary>
    private bool fromTheLeft;
    public GunnerVelocity gunnerMoveAttack;
    public GunnerVelocity gunnerJumpJump;
    /// <summary>
    /// Counts AnimJumpJump shots since AutoDecision last reset it.
    /// </summary>
    private int jumpJumpTime;
    public GunnerVelocity gunnerSpell1;
    private Vector2 deathV2;
    private bool death;

    void Start()
    {
        // Starts at introP[0]; BossIntroEnter then runs the intro from index 1.
        transform.position = introP[0].position;
    }

    public override void Update()
    {
        base.Update();
        if(death)
        {
            // Vector2.MoveTowards returns the target exactly once it is within one step, so the
            // exact == 0 test below is reached and ends the drift.
            root.transform.position = Vector2.MoveTowards(root.transform.position, deathV2, Time.deltaTime * moveSpeed);
            if(Vector2.Distance(root.transform.position, deathV2) == 0)
            {
                death = false;
            }

            
        }
    }
    public override void AutoDecision() {
        if(!DecAction) {
            return;
        }
        // The thresholds are in an else-if chain, so a single hit from 600 or more to below 350
        // advances only to phase 1 now and to phase 2 on the next decision.
        if(CurrentHP < 600 && currentState == 0) {
            currentState = 1;
            // Seeds the rotation that follows: 1 becomes 4, so phase 1 opens with the spell. The 4
            // set on entering phase 2 falls to the else branch and becomes 0, so phase 2 opens
            // with the side attack.
            actionSelect = 1;
        } else if(CurrentHP < 350 && currentState == 1) {
            currentState = 2;
            actionSelect = 4;
        }
        // Phase 0 alternates 1 and 3. Phase 1 cycles 5 → 1 → 4 → 3 → 5. Phase 2 cycles 0 → 5 → 3 →
        // 1 → 2 → 4 → 0.
        if(currentState == 0) {
            if(actionSelect == 1) {
                actionSelect = 3;
            } else {
                actionSelect = 1;
            }
        } else if(currentState == 1) {
            if(actionSelect == 5) {
                actionSelect = 1;
            } else if(actionSelect == 1) {
                actionSelect = 4;
            } else if(actionSelect == 4) {
                actionSelect = 3;
            } else {
                actionSelect = 5;
            }
        } else if(currentState == 2) {
            if(actionSelect == 0) {
                actionSelect = 5;
            } else if(actionSelect == 5) {
                actionSelect = 3;
            } else if(actionSelect == 3) {
                actionSelect = 1;
            } else if(actionSelect == 1) {
                actionSelect = 2;
            } else if(actionSelect == 2) {
                actionSelect = 4;
            } else {
                actionSelect = 0;
            }
        }
        if(actionSelect == 0) {
            // A target right of cross[1] makes the attack come from the left path.
            if(AlertTarget.transform.position.x > cross[1].transform.position.x) {
                fromTheLeft = true;
            } else {
                fromTheLeft = false;
            }
            if(fromTheLeft) {
                transform.position = attackL[0].position;
            } else {
                transform.position = attackR[0].position;
            }
            actionStep = 1;
            dragonBody.BodyBall();
            attackTime = 0;
            SetTriggerAttack();
            currentAction = Action.attack;
        } else if(actionSelect == 1) {
            transform.position = moveAttack[0].position;
            actionStep = 1;
            dragonBody.BodyBall();
            SetTriggerMove();
            currentAction = Action.moveAttack;
        } else if(actionSelect == 2) {
            transform.position = jumpAttack[0].position;
            actionStep = 1;
            dragonBody.BodyBall();
            SetTriggerMove();
            currentAction = Action.jumpAttack;
        } else if(actionSelect == 3) {
            transform.position = jumpJump[0].position;
            jumpJumpTime = 0;
            actionStep = 1;
            dragonBody.BodyBall();
            SetTriggerMove();
            currentAction = Action.jumpJump;
        } else if(actionSelect == 4) {
            transform.position = spell[0].position;
            actionStep = 1;
            dragonBody.BodyBall();
            SetTriggerMove();
            currentAction = Action.spell;
        } else if(actionSelect == 5) {
            transform.position = spell1[0].position;
            actionStep = 1;
            dragonBody.BodyBall();
            SetTriggerMove();
            currentAction = Action.spell1;
        }
    }
    public override void UpdateAction() {
        if(currentAction == Action.intro) {
            // Waypoints 1 to 3 just advance. Waypoint 4 stops for the roar and shake, and AIintro
            // resumes at 5 after 1.5 seconds. Reaching introP[5] goes idle, so introP needs six
            // entries.
            root.transform.position = Vector2.MoveTowards(root.transform.position, introP[actionStep].position, Time.deltaTime * moveSpeed);
            if(Vector2.Distance(root.transform.position, introP[actionStep].position) == 0) {
                if(actionStep == 4) {
                    currentAction = Action.none;
                    SetTriggerIntro();
                    PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                    CameraShake(1.5f, 0.2f);
                    StartCoroutine(AIintro());
                } else if(actionStep == 5) {
                    ActionToIdle();
                } else {
                    actionStep += 1;
                }
            }
        } else if(currentAction == Action.attack) {
            // Both attack paths end at index 5 and so need six waypoints each.
            if(fromTheLeft) {
                root.transform.position = Vector2.MoveTowards(root.transform.position, attackL[actionStep].position, Time.deltaTime * moveSpeed);
                if(Vector2.Distance(root.transform.position, attackL[actionStep].position) == 0) {
                    if(actionStep == 5) {
                        ActionToIdle();
                    } else {
                        actionStep += 1;
                    }
                }
            } else {
                root.transform.position = Vector2.MoveTowards(root.transform.position, attackR[actionStep].position, Time.deltaTime * moveSpeed);
                if(Vector2.Distance(root.transform.position, attackR[actionStep].position) == 0) {
                    if(actionStep == 5) {
                        ActionToIdle();
                    } else {
                        actionStep += 1;
                    }
                }
            }
        } else if(currentAction == Action.moveAttack) {
            root.transform.position = Vector2.MoveTowards(root.transform.position, moveAttack[actionStep].position, Time.deltaTime * moveSpeed);
            if(Vector2.Distance(root.transform.position, moveAttack[actionStep].position) == 0) {
                // Fires toward the target on arriving at waypoints 1 and 5, with opposite first
                // arguments, and ends at index 8 (nine waypoints).
                if(actionStep == 8) {
                    ActionToIdle();
                } else {
                    if(actionStep == 1) {
                        gunnerMoveAttack.Fire(true, AlertTarget.transform); 
                    } else if (actionStep == 5) {
                        gunnerMoveAttack.Fire(false, AlertTarget.transform); 
                    }
                    actionStep += 1;
                }
            }
        } else if(currentAction == Action.jumpAttack) {
            root.transform.position = Vector2.MoveTowards(root.transform.position, jumpAttack[actionStep].position, Time.deltaTime * moveSpeed);
            if(Vector2.Distance(root.transform.position, jumpAttack[actionStep].position) == 0) {
                if(actionStep == 5) {
                    ActionToIdle();
                } else {
                    // Arriving at waypoint 2 triggers the jump attack, and index 5 ends the move.
                    if(actionStep == 2) {
                        SetTriggerJumpAttack();
                    } 
                    actionStep += 1;
                }
            }
        } else if(currentAction == Action.jumpJump) {
            root.transform.position = Vector2.MoveTowards(root.transform.position, jumpJump[actionStep].position, Time.deltaTime * moveSpeed);
            if(Vector2.Distance(root.transform.position, jumpJump[actionStep].position) == 0) {
                if(actionStep == 4) {
                    ActionToIdle();
                } else {
                    // Arriving at waypoint 1 triggers the jump-jump volley, and index 4 ends the
                    // move.
                    if(actionStep == 1) {
                        SetTriggerJumpJump();
                    } 
                    actionStep += 1;
                }
            }
        } else if(currentAction == Action.spell) {
            root.transform.position = Vector2.MoveTowards(root.transform.position, spell[actionStep].position, Time.deltaTime * moveSpeed);
            if(Vector2.Distance(root.transform.position, spell[actionStep].position) == 0) {
                if(actionStep == 8) {
                    ActionToIdle();
                } else {
                    // At waypoint 6 the spell halts movement by clearing currentAction, shows the
                    // cross on the target's side of cross[1], and waits for AnimSpellExit to
                    // resume at step 7. Step 8 then ends the spell.
                    if(actionStep == 6) {
                        currentAction = Action.none;
                        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
                        SetTriggerSpell();
                        if(AlertTarget.transform.position.x > cross[1].transform.position.x) {
                            cross[1].SetActive(true);
                        } else {
                            cross[0].SetActive(true);
                        }
                    } else {
                        actionStep += 1;
                    }
                }
            }
        } else if(currentAction == Action.spell1) {
            root.transform.position = Vector2.MoveTowards(root.transform.position, spell1[actionStep].position, Time.deltaTime * moveSpeed);
            if(Vector2.Distance(root.transform.position, spell1[actionStep].position) == 0) {
                if(actionStep == 6) {
                    ActionToIdle();
                } else {
                    // Arriving at waypoint 3 triggers spell1, and index 6 ends the move.
                    if(actionStep == 3) {
                        SetTriggerSpell1();
                    } 
                    actionStep += 1;
                }
            }
        }
    }

    public override void BossIntroEnter() {
        // Also wakes the boss and sets moveSpeed to 30, the speed then used by every waypoint move
        // and the death drift.
        DecAction = true;
        sleep = false;
        moveSpeed = 30f;
        SetTriggerMove();
        actionStep = 1;
        currentAction = Action.intro;
    }
    /// <summary>
    /// Pauses on the roar as long as the 1.5 second camera shake, then resumes the intro toward
    /// introP[5].
    /// </summary>
    IEnumerator AIintro()
    {
        yield return new WaitForSeconds(1.5f);
        SetTriggerMove();
        actionStep = 5;
        currentAction = Action.intro;
    }
    private void AnimAttack()
    {
        if(fromTheLeft) {
            // Picks the shoot point for this shot on the chosen side, then advances the index for
            // the next call.
            gunnerAttack.shootPoint.position = attackShootPointL[attackTime].position;
        } else {
            gunnerAttack.shootPoint.position = attackShootPointR[attackTime].position;
        }
        attackTime += 1;
        gunnerAttack.Fire(true, null);
    }
    private void AnimJumpAttack()
    {
        jumpAttackShootPoint.x = AlertTarget.transform.position.x;
        gunnerAttack.shootPoint.position = jumpAttackShootPoint;
        gunnerAttack.Fire(true, null);
    }
    private void AnimJumpJump()
    {
        // Allows currentState + 2 shots per jump-jump: two in phase 0, three in phase 1 and four
        // in phase 2, since each extra call returns once jumpJumpTime exceeds currentState + 1.
        if(jumpJumpTime > currentState + 1) {
            return;
        }
        gunnerJumpJump.Fire(false, null);
        jumpJumpTime += 1;
    }
    private void AnimSpellExit()
    {
        // Resumes the halted spell path at waypoint 7, which UpdateAction follows to the end at 8.
        SetTriggerMove();
        actionStep = 7;
        currentAction = Action.spell;
    }
    private void AnimSpell1()
    {
        gunnerSpell1.Fire(true, AlertTarget.transform);
    }
    public override void GetDamageThen()
    {
        
    }
    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
        // Hides both crosses in case a spell was active.
        cross[0].SetActive(false);
        cross[1].SetActive(false);
        // Sets a point 50 units above root; Update moves toward it while death is true.
        deathV2 = new Vector2(root.position.x, root.position.y + 50);
        death = true;
    }
}
