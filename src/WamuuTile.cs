/*
 * Fires the Pole trigger on a countdown: first after 15 seconds, then every poleSpeed seconds, 10
 * by default. The reset drops any overshoot from the last frame.
 */
using UnityEngine;

public class WamuuTile : MonoBehaviour
{
    [SerializeField] private Animator poleAnim;
    [SerializeField] private float poleSpeed = 10;
    private float poleTimer = 15;
    
    private void Update()
    {
        if (poleTimer > 0)
        {
            poleTimer -= Time.deltaTime;
        }
        else
        {
            poleTimer = poleSpeed;
            poleAnim.SetTrigger("Pole");
        }
    }
    
}
