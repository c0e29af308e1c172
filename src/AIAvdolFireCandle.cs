/*
 * A spawned minion fires gunnerFireCandleArtistic whenever its first attack timer is 0 and homes
 * toward the target. OnEnable revives it and re-enables its damager; Death disables the damager.
 */
using UnityEngine;

public class AIAvdolFireCandle : AI {
	[Header("AIAvdolFireCandle")]
	[SerializeField]
	GunnerPosition gunnerFireCandleArtistic;
	[SerializeField]
	Damager damager;

	void Start() {
		SetAttackTimerNum(1);
	}

	void OnEnable() {
		Rebirth();
		damager.enabled = true;
	}

	public override void UpdateAction() {
		if (attackTimer[0] == 0f) {
			attackTimer[0] = attackSpeed[0];
			gunnerFireCandleArtistic.Fire(true);
		}
		LinearTowardsV2(AlertTarget.transform.position, 1f);
	}

	public override void Death() {
		base.Death();
		damager.enabled = false;
	}
}
