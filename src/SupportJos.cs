/*
 * Helper that, during an animation, draws a line from its own height to the x given by
 * SetAlertTargetX and then removes it.
 */
using UnityEngine;

public class SupportJos : MonoBehaviour
{
    public GameObject line;
    private float alertTargetX;
    private GameObject _line;
    public void SetAlertTargetX(float f)
    {
        alertTargetX = f;
    }
    private void AnimAttack1()
    {
        // The line is centred on the target's x, a quarter unit lower, with width |x| - 1. A
        // target 6 units away gives width 5.
        float x = alertTargetX - transform.position.x;
        _line = Instantiate(line, new Vector2(transform.position.x + x, transform.position.y - .25f), transform.rotation);
        _line.GetComponent<SpriteRenderer>().size=new Vector2(Mathf.Abs(x)-1,.5f);
    }
    private void AnimAttack1Exit()
    {
        Destroy(_line);
    }
}
