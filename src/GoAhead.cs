using UnityEngine;

/// <summary>
/// The "go ahead" prompt shown when a dead boss opens the way on.
/// </summary>
public class GoAhead : MonoBehaviour
{
    [SerializeField] private Animator animator;

    public void AnimOn()
    {
        animator.SetTrigger("on");
    }
}
