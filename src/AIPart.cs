/*
 * Gives an AI a linked body Unit and an armor value.
 */
using UnityEngine;
using UnityEngine.UI;

public class AIPart : AI
{
	[Header("Part")]
	public Unit body;
	public int armor;
}
