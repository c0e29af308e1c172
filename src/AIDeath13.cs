/*
 * Runs a boss that patrols a loop of eight points, flies to the sickle at three-quarters health,
 * and then patrols a second loop. Below 40 percent health it releases the cloud and switches to a
 * spell loop of fixed and random teleports. AutoDecision only changes currentState; UpdateAction
 * moves the boss for that state, and moveStep serves as both the patrol index and the spell phase.
 * A separate bullet gunner fires at the top of every UpdateAction call whenever spell0CD is set,
 * in any state.
 */
using UnityEngine;

public class AIDeath13 : AI
{
    [Header("Death13")]
    [SerializeField] AudioClip[] bossSE;
    int moveStep;
    /// <summary>
    /// Each patrol needs at least eight points, since moveStep runs from 0 to 7 before wrapping.
    /// </summary>
    public Transform[] state0movePoints = new Transform[8];
    public Transform[] state1movePoints = new Transform[8];
    /// <summary>
    /// Entry 0 is the spell position; entries 1 and 2 are opposite corners of the random teleport
    /// box.
    /// </summary>
    Vector2[] state2V2 =
    {
        new Vector2(12.5f,20),
        new Vector2(4,5),  //x 4-21 y 5-12
        new Vector2(21,12)
    };
    [SerializeField]GunnerPosition gunnerBullet;
    /// <summary>
    /// Seconds between the spell's start and the random teleport; it is reset after each teleport.
    /// </summary>
    float spellTimer = 9f;

    public GameObject sickle;
    public Transform sickleV2;
    public AIDeath13Cloud cloud;
    public GameObject IntroArtistic;
    [SerializeField] GunnerVelocity[] gunnerBalloon;

    private void Start()
    {
        GetCharID();  
        WaitForSecondsSpell0CD = new WaitForSeconds(1f);
    }

    public override void AutoDecision()
    {
        if(!DecAction) return;
        LookAtTarget(AlertTarget);
        if(CurrentHP <= MaximumHP * 0.75f && currentState == 0)
        {
            LookAtVector2(sickleV2.position);
            // State -1 is the flight to the sickle; returning here keeps the 40 percent check from
            // running in this call.
            currentState = -1;
            return;
        }
        if(CurrentHP <= MaximumHP * 0.4f && currentState == 1)
        {
            Instantiate(IntroArtistic, cloud.transform.position, Quaternion.identity);
            cloud.gameObject.SetActive(true);
            cloud.MoveToSickle(sickle);
            // Restarting moveStep makes the state 2 branch begin by triggering the spell.
            moveStep = 0;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(28);
            SetFloatState(1f);
            currentState = 2;
        }
    }

    public override void UpdateAction()
    {
        if(spell0CD)
        {
            StartCoroutine(Spell0CD());
            gunnerBullet.Fire(true);
        }

        if(currentState == 0)
        {
            LinearTowardsV2(state0movePoints[moveStep].transform.position, 1f);
            // Advances only when the distance is exactly zero; after point 7 the loop restarts at
            // 0.
            if(DistanceAbsXY(state0movePoints[moveStep].transform.position) == 0)
            {
                if(moveStep == 7)
                {
                    moveStep = 0;
                }else
                {
                    moveStep++;
                }
            }
        }
        else if(currentState == 1)
        {
            LinearTowardsV2(state1movePoints[moveStep].transform.position, 1f);
            if(DistanceAbsXY(state1movePoints[moveStep].transform.position) == 0)
            {
                if(moveStep == 7)
                {
                    moveStep = 0;
                }else
                {
                    moveStep++;
                }
            }
        } 
        else if (currentState == 2)
        {
            if(moveStep == 0)
            {
                moveStep = 1;
                SetTriggerSpell();
                LookAtTarget(AlertTarget);
            }else if(moveStep == 1)
            {
                // Spell loop: step 0 triggers the spell, and AnimSpell moves the boss to
                // state2V2[0]; step 1 waits 9 seconds, then teleports inside the box and sets step
                // 2, which waits until AnimSpell1 resets it to 0.
                spellTimer -= Time.deltaTime;
                if(spellTimer < 0)
                {
                    moveStep = 2;
                    spellTimer = 9;
                    float xRand = Random.Range(state2V2[1].x, state2V2[2].x);
                    float yRand = Random.Range(state2V2[1].y, state2V2[2].y);
                    SetTriggerSpell_1();
                    LookAtTarget(AlertTarget);
                    transform.position = new Vector2(xRand, yRand);
                }
            }
                
        }else if (currentState == -1)
        {
            LinearTowardsV2(sickleV2.position, 1f);
            if (DistanceAbsXY(sickleV2.position) == 0)
            {
                LookAtVector2(state0movePoints[1].position);
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
                Singleton<DialogueBox>.Instance.StartDialogue(27);
                PersistentSingleton<SoundManager>.Instance.PlayBGM("PetShop1");
                Instantiate(IntroArtistic, transform.position, Quaternion.identity);
                sickle.SetActive(true);
                SetFloatState(0.5f);
                // The second patrol starts at its fifth point, not its first.
                moveStep = 4;
                currentState = 1;
            }
        }
    }

    void AnimSpell()
    {
        transform.position = state2V2[0];
    }

    void AnimSpell1()
    {
        moveStep = 0;
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        switch(charID)
        {
            case 1:
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(31);
            break;
            default:
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(26);
            break;
        }
    }

    void AnimInit(int i)
    {
        // i must be a valid index into gunnerBalloon.
        gunnerBalloon[i].Fire(false);
    }

    public override void Deathrattle()
    {
        cloud.gameObject.SetActive(false);
        sickle.SetActive(false);
    }   
}
