/*
 * Keeps this object at a fixed height of 4.5, 2.5 units right of the object tagged Player, every
 * frame. SetAnim passes its value to the Animator float Move.
 */
using UnityEngine;

public class WamuuHorse : MonoBehaviour
{
    private GameObject AlertTarget;
    private Animator anim;
    private void Start()
    {
        AlertTarget = GameObject.FindGameObjectWithTag("Player");
        anim = GetComponent<Animator>();
    }
    public void SetAnim(float f)
    {
        anim.SetFloat("Move", f);
    }
    Vector2 followPosition = new Vector2(0, 4.5f);
    private void Update()
    {
        followPosition.x = AlertTarget.transform.position.x + 2.5f;
        transform.position = followPosition;
    }
}
