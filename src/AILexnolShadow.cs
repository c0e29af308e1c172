/*
 * Runs a shadow that LexnolCtrl switches on or off: on spawn it targets the Player-tagged object
 * and starts an attack, and UpdateAction carries it straight to the chosen point before going
 * idle.
 */
using UnityEngine;

public class AILexnolShadow : AI
{
	#region Variables

	[SerializeField]
	private GameObject damagerDash;

	#endregion


	#region Update Action

	public override void UpdateAction()
	{
		if ( this.currentAction == AI.Action.attack )
		{
			if ( this.actionStep == 0 && this.StraightTowardsV2( this.actionPoint, 2f, 0f ) == true )
			{
				this.currentAction = AI.Action.none;
			}
		}
	}

	#endregion


	#region Conrol

	public void LexnolCtrl( bool _spawn )
	{
		this.AlertTarget = GameObject.FindGameObjectWithTag( "Player" );
		this.damagerDash.SetActive( _spawn );
		if ( _spawn == true )
		{
			this.ActionMoveTowardsTargetOffsetNL( AI.Target.alertTarget, AI.Action.none, AI.Target.self, 25f, AI.Target.self, 0f, 0, AI.Action.attack );
		}
		else
		{
			// When despawned, its damager is off and it is parked at (0, 20) with no action.
			this.currentAction = AI.Action.none;
			this.transform.position = new Vector2( 0f, 20f );
		}
	}

	#endregion
}
