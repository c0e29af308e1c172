/*
 * A helper turret: StartWork revives it and triggers its attack, AnimFire shoots at the alert
 * target, and StopWork triggers its death.
 */
using UnityEngine;

public class AIEye : AI
{
    [SerializeField] GunnerVelocity gunnerEye;   //恩雅的眼睛炮台

    public void StartWork()
    {
        Rebirth();
        SetTriggerAttack();
    }

    public void StopWork()
    {
        SetTriggerDeath();
    }

    void AnimFire()
    {
        gunnerEye.Fire(true, AlertTarget.transform);
    }
}
