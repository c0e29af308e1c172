/*
 * A stationary boss face driven by separate eye and mouth animators. The first decision opens the
 * eye. At 80% HP or below, the boss moves once from state 1 to state 2 with a sound and dialogue.
 * Each decision then cycles actionSelect (1, 2, 0 from the start value) between the move attack,
 * jump attack and mouth attack. The Anim methods open and close the eye or mouth and fire gunners
 * during those animations. UpdateAction, on every call, slides the two pupils toward the point
 * pair that matches the target's horizontal zone.
 */
using UnityEngine;

public class AIHighPriestess1 : AI
{
    [Header("HighPriestess")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] Animator anim;

    public Transform moveAttackShootPoint;
    public Transform[] moveAttackPoints;
    public GunnerVelocity moveAttackGunner;

    public GunnerVelocity jumpAttackGunner;

    public Animator eye;
    public Animator mouth;

    public GameObject eddy;

    public Transform[] eyeTransforms;
    public Transform[] eyePoints;

    public Transform[] edgeTransforms;

    public override void AutoDecision()
    {
        if (sleep) { return; }
        if (!DecAction) { return; }

        if (currentState == 0)
        {
            currentState = 1;
            eye.SetTrigger("Open");
        }
        else if (currentState == 1 && CurrentHP <= MaximumHP * 0.8f)
        {
            currentState = 2;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(86);
        }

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

        if (actionSelect == 0)
        {
            SetTriggerAttack();
        }
        else if (actionSelect == 1)
        {
            SetTriggerMoveAttack();
            // The camera shake starts together with the move-attack trigger.
            CameraShake(5, 0.2f);
        }
        else if (actionSelect == 2)
        {
            SetTriggerJumpAttack();
        }
    }

    public override void UpdateAction()
    {
        Eye();
    }

    void Eye()
    {
        // Two edge x values split the arena into three zones, and each zone has a point for each
        // pupil. Target beyond edge 1 uses points 2 and 5, between the edges uses 1 and 4, and
        // otherwise 0 and 3. MoveTowards limits the pupils to 1 unit per second without
        // overshooting.
        if (AlertTarget.transform.position.x > edgeTransforms[1].position.x)
        {
            eyeTransforms[0].position = Vector2.MoveTowards(eyeTransforms[0].position, eyePoints[2].position, Time.deltaTime * 1);
            eyeTransforms[1].position = Vector2.MoveTowards(eyeTransforms[1].position, eyePoints[5].position, Time.deltaTime * 1);
        }
        else if (AlertTarget.transform.position.x > edgeTransforms[0].position.x)
        {
            eyeTransforms[0].position = Vector2.MoveTowards(eyeTransforms[0].position, eyePoints[1].position, Time.deltaTime * 1);
            eyeTransforms[1].position = Vector2.MoveTowards(eyeTransforms[1].position, eyePoints[4].position, Time.deltaTime * 1);
        }
        else
        {
            eyeTransforms[0].position = Vector2.MoveTowards(eyeTransforms[0].position, eyePoints[0].position, Time.deltaTime * 1);
            eyeTransforms[1].position = Vector2.MoveTowards(eyeTransforms[1].position, eyePoints[3].position, Time.deltaTime * 1);
        }
    }
    void AnimAttack()//Attack　Done
    {
        mouth.SetTrigger("Open");
        // The eddy object is only active between the mouth opening and closing.
        eddy.SetActive(true);
    }
    void AnimAttack1()//Attack　Done
    {
        mouth.SetTrigger("Close");
        eddy.SetActive(false);
    }

    void AnimMoveAttack()//MoveAttack　Done
    {
        eye.SetTrigger("Close");
    }
    void AnimMoveAttackShoot()//MoveAttack　Done
    {
        // Integer Random.Range excludes the upper bound, so the offset is -2, -1, 0 or 1 units
        // from the boss's x.
        int offset = Random.Range(-2, 2);
        moveAttackShootPoint.position = new Vector2(transform.position.x + offset, moveAttackShootPoint.position.y);
        // One gunner is moved to each point in turn and fired rightward there.
        for (int i =0; i< moveAttackPoints.Length; i++)
        {
            moveAttackGunner.transform.position = moveAttackPoints[i].position;
            moveAttackGunner.Fire(true);
        }
    }
    void AnimMoveAttack1()//MoveAttack　Done
    {
        eye.SetTrigger("Open");
    }

    void AnimJumpAttack()//JumpAttack　Done
    {
        eye.SetTrigger("Close");
        mouth.SetTrigger("Open");
    }
    void AnimJumpAttackShoot()//JumpAttack　Done
    {
        jumpAttackGunner.Fire(true);
    }
    void AnimJumpAttack1()//JumpAttack　Done
    {
        eye.SetTrigger("Open");
        mouth.SetTrigger("Close");
    }

    public override void BossIntroEnter()
    {
        SetTriggerIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(85);
        anim.SetTrigger("Intro");
    }
    public override void Deathrattle()
    {
        // Death also turns the eddy off, in case it comes during the mouth attack.
        eddy.SetActive(false);
        eye.SetTrigger("Death");
        mouth.SetTrigger("Death");
    }
}
