/*
 * Receives attack, jump and spell triggers from the player, stores the facing side and sets the
 * matching animator trigger. Spell0CD clears spell0CD for the length of WaitForSecondsSpell0CD,
 * which nothing here assigns.
 */
using System.Collections;
using UnityEngine;
public class PlayerStand : MonoBehaviour
{
    /// <summary>
    /// Facing side at the last trigger, read by subclasses when they fire.
    /// </summary>
    protected bool IsFacingRight;
    protected bool spell0CD = true;
    protected Animator animator;
    protected WaitForSeconds WaitForSecondsSpell0CD;
    private void Awake()
    {
        animator = GetComponent<Animator>();
    }
    /// <summary>
    /// Subclasses assign WaitForSecondsSpell0CD. If it is null, yielding it waits one frame.
    /// </summary>
    protected IEnumerator Spell0CD()
    {
        spell0CD = false;
        yield return WaitForSecondsSpell0CD;
        spell0CD = true;
    }
    public void SetTriggerAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("Attack");
    }
    public void SetTriggerMoveAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("MoveAttack");
    }
    public void SetTriggerJumpAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("JumpAttack");
    }
    public void SetTriggerJumpJump(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("JumpJump");
    }
    public void SetTriggerSpell(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("Spell");
    }
    public void SetTriggerSpell1(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("Spell1");
    }
}
