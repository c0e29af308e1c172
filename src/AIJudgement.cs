/*
 * A summoner boss whose every action starts with Move1. AnimMove1 jumps to a home point,
 * AnimMoveTips picks the destination and shows a warning there, AnimMoveMove teleports to it, and
 * AnimMoveEnd starts the attack chosen by actionSelect. When the spell 0 flag is set, the next
 * action is 0, whose attack summons helpers in turn. Otherwise the boss uses action 1 once and
 * then action 2 until the flag returns. Summoned helpers are parented under point 3, so death can
 * hide them by deactivating that point.
 */
using UnityEngine;

public class AIJudgement : AI
{
    [Header("Judgement")]
    [SerializeField] AudioClip[] bossSE;

    /// <summary>
    /// Fixed world positions for the six candle strikes in SummonAI(3).
    /// </summary>
    readonly Vector2[] candleV2 = new Vector2[] { new Vector2(2,4), new Vector2(4,4), new Vector2(6, 4), new Vector2(19, 4), new Vector2(21, 4), new Vector2(23, 4), };
    public GameObject warningArt;
    public GameObject atkArt;

    public GameObject[] summon;
    public Transform[] point;
    Vector2 moveAttackV2;
    [SerializeField] GunnerSummon gunnerSummon;
    /// <summary>
    /// The index of the next helper to summon. AnimAttackSummon wraps it back to 0 before it
    /// reaches 3.
    /// </summary>
    int summonID;

    AI mimic, sister, avdol;
    void Start()
    {
        GetCharID();
        Singleton<LevelManager>.Instance.IHaveVictoryAnim(this);

        // Replaces the spell 0 wait with a 15-second one.
        WaitForSecondsSpell0CD = new WaitForSeconds(15);
    }

    public override void AutoDecision()
    {
        if (sleep) { return; }
        if (!DecAction) { return; }

        if (currentState == 0)
        {
            currentState = 1;
            SetFloatState(1);
        }

        // When the flag is set, the boss starts Spell0CD and forces action 0. Otherwise 0 goes to
        // 1, and anything else to 2, so after action 1 the boss repeats action 2 until the flag
        // returns.
        if (spell0CD)
        {
            StartCoroutine(Spell0CD());
            actionSelect = 0;
        }
        else if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else
        {
            actionSelect = 2;
        }

        if (actionSelect == 0)
        {
            SetTriggerMove1();
        }
        else if (actionSelect == 1)
        {
            SetTriggerMove1();
        }
        else if (actionSelect == 2)
        {
            SetTriggerMove1();
        }
    }

    void AnimAttackArt()//go
    {
        Instantiate(atkArt, point[1].position, Quaternion.identity);
    }
    void AnimAttackSummon()//go
    {
        Instantiate(summon[3], point[1].position, Quaternion.identity);
        // The wrap runs before the summon, so this path cycles 0, 1, 2, 0 and never reaches the
        // candle case. For example, when summonID is 3 it becomes 0, the mimic is summoned, and
        // summonID becomes 1.
        if (summonID == 3)
        {
            summonID = 0;
        }
        SummonAI(summonID);
        summonID += 1;
        SetTriggerIdle();
    }

    void SummonAI(int i)
    {
        if (i == 0)
        {
            GameObject summoned = Instantiate(summon[0], point[1].position, Quaternion.identity);
            // Each helper spawns at point 1 under point 3. Its reference replaces any earlier one
            // of the same kind, and Rebirth is called on it.
            summoned.transform.parent = point[3];
            mimic = summoned.GetComponent<AI>();
            mimic.Rebirth();
        }
        else if (i == 1)
        {
            GameObject summoned = Instantiate(summon[1], point[1].position, Quaternion.identity);
            summoned.transform.parent = point[3];
            sister = summoned.GetComponent<AI>();
            sister.Rebirth();
        }
        else if (i == 2)
        {
            GameObject summoned = Instantiate(summon[2], point[1].position, Quaternion.identity);
            summoned.transform.parent = point[3];
            avdol = summoned.GetComponent<AI>();
            avdol.Rebirth();
        }
        else if (i == 3)
        {
            // One gunner is moved onto each candle position and fired, with a warning marker
            // spawned at each.
            for (int b =0; b< candleV2.Length; b++)
            {
                Instantiate(warningArt, candleV2[b], Quaternion.identity);
                gunnerSummon.transform.position = candleV2[b];
                gunnerSummon.Fire();
            }
        }
    }

    void AnimMove1()//go
    {
        transform.position = point[0].position;
        SetTriggerMove();
    }
    void AnimMoveTips()//go
    {
        if (actionSelect == 0)
        {
            moveAttackV2 = point[5].position;
            Instantiate(warningArt, moveAttackV2, Quaternion.identity);
        }
        else if (actionSelect == 1)
        {
            // Action 0 goes to point 5. Action 1 goes 2 units to the right of the target. Action 2
            // goes to point 4.
            moveAttackV2 = new Vector2(AlertTarget.transform.position.x + 2, AlertTarget.transform.position.y);
            Instantiate(warningArt, moveAttackV2, Quaternion.identity);
        }
        else if (actionSelect == 2)
        {
            moveAttackV2 = point[4].position;
            Instantiate(warningArt, moveAttackV2, Quaternion.identity);
        }
    }
    void AnimMoveMove()//go
    {
        transform.position = moveAttackV2;
    }
    void AnimMoveEnd()//go
    {
        if (actionSelect == 0) 
        {
            SetTriggerAttack();
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        }
        else if (actionSelect == 1) 
        {
            SetTriggerMoveAttack();
        }
        else if (actionSelect == 2) 
        {
            SetTriggerJumpAttack();
        }
    }
    void AnimJumpAttackSummon()//go
    {
        SummonAI(3);
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        {
            if (charID == 3)
            {
                // When charID is 3, the intro plays a different clip through PlayBossSEwfs with
                // 6.2 and dialogue 81.
                PersistentSingleton<SoundManager>.Instance.PlayBossSEwfs(bossSE[1], 6.2f);
                Singleton<DialogueBox>.Instance.StartDialogue(81);
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(80);
            }
        }
    }
    public override void Victory()
    {
        SetTriggerVictory();
    }
    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        // Deactivating point 3 also hides every summoned helper parented under it, and the
        // gunner's list is switched off.
        point[3].gameObject.SetActive(false);
        gunnerSummon.ListActiveFalse();
    }
}
