/*
 * Runs the photo enemy that the boss spawns in its intro phase. It patrols a loop of four
 * waypoints, and its route depends on its own state. The state steps forward at 70% and at 50% HP,
 * with a sound and a line of dialogue each time. The boss reads this enemy's CurrentHP to end the
 * phase. On death it plays a line and runs toward a point above it.
 */
using UnityEngine;

public class AIKosakuKawajiriPhoto : AI
{
    [Header("AIKosakuKawajiriPhoto")]
    [SerializeField]
    private AudioClip[] bossSE;

    /// <summary>
    /// Three four-point routes relative to initPosition, one each for states 0, 1 and 2.
    /// </summary>
    private Vector2[] photoV2A = new Vector2[4];
    private Vector2[] photoV2B = new Vector2[4];
    private Vector2[] photoV2C = new Vector2[4];
    [SerializeField]
    private int moveStep = 1;

    private void Start()
    {
        photoV2A[0] = new Vector2(initPosition.x - 2, initPosition.y);
        photoV2A[1] = new Vector2(initPosition.x + 14, initPosition.y + 1);
        photoV2A[2] = new Vector2(initPosition.x + 31, initPosition.y - 1);
        photoV2A[3] = new Vector2(initPosition.x + 12, initPosition.y - 4);

        photoV2B[0] = new Vector2(initPosition.x - 2, initPosition.y + 2);
        photoV2B[1] = new Vector2(initPosition.x + 15, initPosition.y - 2);
        photoV2B[2] = new Vector2(initPosition.x + 31, initPosition.y);
        photoV2B[3] = new Vector2(initPosition.x + 15, initPosition.y - 2);

        photoV2C[0] = new Vector2(initPosition.x + 13, initPosition.y + 3);
        photoV2C[1] = new Vector2(initPosition.x - 2, initPosition.y + 1);
        photoV2C[2] = new Vector2(initPosition.x + 20, initPosition.y - 2);
        photoV2C[3] = new Vector2(initPosition.x + 31, initPosition.y);
    }

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }

        SetTriggerMove();
    }

    public override void UpdateAction()
    {
        // a
        if (currentState == 0)
        {
            // On arrival it moves to the next waypoint, so the order goes 1 → 2 → 3 → 0 → 1.
            if (StraightTowardsV2(photoV2A[moveStep], 1f, 1f))
            {
                moveStep++;
                if (moveStep == 4)
                {
                    moveStep = 0;
                    return;
                }
            }
        }
        // b
        else if (currentState == 1)
        {
            if (StraightTowardsV2(photoV2B[moveStep], 1f, 1f))
            {
                moveStep++;
                if (moveStep == 4)
                {
                    moveStep = 0;
                    return;
                }
            }
        }
        // c
        else if (currentState == 2)
        {
            if (StraightTowardsV2(photoV2C[moveStep], 1f, 1f))
            {
                moveStep++;
                if (moveStep == 4)
                {
                    moveStep = 0;
                }
            }
        }
    }

    public override void GetDamage(Vector2 attackerV2, int dmg, bool unInvulnerable, int floatNumberType, bool playDamageSE, bool playDamageVoice)
    {
        // Base damage is applied first so the threshold checks see the new HP. Because of the
        // else-if, the state moves at most one step per hit, even when a single hit crosses both
        // 70% and 50%.
        GetDamageBase(dmg, unInvulnerable, floatNumberType, playDamageSE, playDamageVoice);

        if (currentState == 0)
        {
            if (HpLessThan(0.7f))
            {
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(203);
                // moveStep is not reset, so the new route continues from the current index.
                currentState = 1;
                SetFloatState(1f);
            }
        }
        else if (currentState == 1)
        {
            if (HpLessThan(0.5f))
            {
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
                Singleton<DialogueBox>.Instance.StartDialogue(204);
                currentState = 2;
                SetFloatState(2f);
            }
        }
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        Singleton<DialogueBox>.Instance.StartDialogue(205);

        // Flees toward a point 2 units right of and 7 up from where it died, and turns to face it
        // before RunAway starts.
        deathP = new Vector2(transform.position.x + 2, transform.position.y + 7);
        LookAtVector2(deathP);
        StartCoroutine(RunAway());
    }
}
