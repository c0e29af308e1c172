/*
 * Runs a boss that alternates moving to one end of the area with a shooting attack or a spell. The
 * order is 0, 1, 0, 2 and so on, because attack0 starts true. Each move goes to whichever of
 * moveV2s[0] or moveV2s[2] lies across moveV2s[1] from it. Below half HP, currentState becomes 1,
 * which lets attack shot 1 fire and adds gunnerOil1 during the spell.
 */
using System;
using UnityEngine;

public class AIWheelOfFortune : AI
{
	public override void AutoDecision()
	{
		if (!this.DecAction)
		{
			return;
		}
		if (base.HpLessThan(0.5f) && this.currentState == 0)
		{
			this.currentState = 1;
		}
		if (this.actionSelect == 0)
		{
			if (this.attack0)
			{
				this.actionSelect = 1;
			}
			else
			{
				this.actionSelect = 2;
			}
			this.attack0 = !this.attack0;
		}
		else
		{
			this.actionSelect = 0;
		}
		if (this.actionSelect == 0)
		{
			// AnimMove1 repeats this comparison to pick the destination, so facing and movement
			// agree while the position is unchanged.
			if (this.transform.position.x > this.moveV2s[1].position.x)
			{
				base.LookAtVector2(this.moveV2s[0].position);
			}
			else
			{
				base.LookAtVector2(this.moveV2s[2].position);
			}
			base.SetTriggerMove1();
		}
		else if (this.actionSelect == 1)
		{
			base.LookAtTarget(this.AlertTarget);
			base.SetTriggerAttack();
		}
		else if (this.actionSelect == 2)
		{
			base.SetTriggerSpell();
		}
	}

	public override void UpdateAction()
	{
		if (this.currentAction == AI.Action.move && base.StraightTowardsV2(this.actionPoint, 1f, 0f))
		{
			base.ActionToIdle();
		}
	}

	private void AnimMove1()
	{
		if (this.transform.position.x > this.moveV2s[1].position.x)
		{
			base.ActionMoveTowardsV2(this.moveV2s[0].position, AI.Action.move, this.moveV2s[0].position, 0, AI.Action.move);
		}
		else
		{
			base.ActionMoveTowardsV2(this.moveV2s[2].position, AI.Action.move, this.moveV2s[2].position, 0, AI.Action.move);
		}
	}

	private void AnimMove()
	{
		this.gunnerOil.Fire(this.isFacingRight, null);
	}

	private void AnimAttackFire(int i)
	{
		// In phase 0 only shot 0 fires; in phase 1, shot 1 fires as well.
		if (i <= this.currentState)
		{
			this.gunnerBullet.Fire(this.isFacingRight, null);
		}
	}

	private void AnimSpell()
	{
		// Calls Ignition on each active Combustible found in the scene.
		foreach (Combustible combustible in global::UnityEngine.Object.FindObjectsOfType<Combustible>())
		{
			if (combustible.GetComponent<Combustible>() != null)
			{
				combustible.Ignition();
			}
		}
	}

	private void AnimSpellOil()
	{
		if (this.currentState == 1)
		{
			this.gunnerOil1.Fire(this.isFacingRight, null);
		}
	}

	public override void BossIntroEnter()
	{
		base.SetTriggerIntro();
		PersistentSingleton<SoundManager>.Instance.PlayBossSE(this.bossSE[0]);
		Singleton<DialogueBox>.Instance.StartDialogue(110);
	}

	[Header("WheelOfFortune")]
	[SerializeField]
	private AudioClip[] bossSE;

	[SerializeField]
	private GunnerVelocity gunnerBullet;

	[SerializeField]
	private GunnerVelocity gunnerOil;

	[SerializeField]
	private GunnerVelocity gunnerOil1;

	public Transform[] moveV2s;

	private bool attack0 = true;
}
