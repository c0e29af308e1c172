/*
 * Animator state behaviours that tie animation states to game code. On entering a state they ask
 * the parent AI for its next decision, tell PlayerControl about idle or spell states, or play a
 * sound. On leaving a state they deactivate, destroy or replace the animated object.
 * GetComponentInParent searches the animator's object and then its parents, so the AI or
 * PlayerControl may sit above the animator.
 */
using UnityEngine;

public class ActiveFalse : StateMachineBehaviour {
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false);
    }
}



public class AIAutoDecision : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// AI decisions are driven from here: each entry into this state calls AutoDecision once.
		animator.GetComponentInParent<AI>().AutoDecision();
	}
}



public class AutoDestroy : StateMachineBehaviour {
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject);
    }
}



public class AutoInstantiate : StateMachineBehaviour {

    [SerializeField] private GameObject InstGO;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (InstGO != null)
        {
            // The spawned object takes the animated object's position, rotation, parent and local
            // scale, so it appears in its place.
            GameObject spawned = Instantiate(InstGO, animator.transform.position, animator.transform.rotation);
            spawned.transform.parent = animator.transform.parent;
            spawned.transform.localScale = animator.transform.localScale;
        }
    }
}
public class AutoInstantiateDestroy : StateMachineBehaviour {
    public GameObject InstGO;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (InstGO != null)
        {
            GameObject spawned = Instantiate(InstGO, animator.transform.position, animator.transform.rotation);
            spawned.transform.parent = animator.transform.parent;
            spawned.transform.localScale = animator.transform.localScale;
        }
        // The replacement is spawned before the destroy, so the effect carries on in a new object.
        Destroy(animator.gameObject);
    }
}
public class PlayerIdle : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<PlayerControl>().StateIdle();
    }
}
public class PlayerSpell : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The spell flag is true for exactly as long as the animator is in this state.
        animator.GetComponentInParent<PlayerControl>().AnimationSpell(true);
    }
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<PlayerControl>().AnimationSpell(false);
    }
}
public class PlaySE : StateMachineBehaviour
{
    [SerializeField] private AudioClip Sfx;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // An unset clip plays nothing.
        if (Sfx != null)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(Sfx, animator.gameObject.transform.position);
        }
    }
}
