/*
 * A player controller that spawns its horse in Start, then in MoveAnim sets facing and mirrors
 * each movement state onto the horse. State 0 stops both, 1 turns left and 2 turns right. Any
 * other value changes neither the player nor the horse.
 */
using UnityEngine;

public class WamuuJos : PlayerControl
{
    [Header("WamuuJos")]
    [SerializeField] private GameObject horse;
    private WamuuHorse wamuuHorse;
    private void Start()
    {
        wamuuHorse = Instantiate(horse).GetComponent<WamuuHorse>();
    }
    protected override void MoveAnim(int i)
    {        
        switch(i)
        {
            default: break;
            // Cases 1 and 2 set the move float to 1, while the horse gets -1 and 1.
            case 0:
                SetFloatMove(0);
                wamuuHorse.SetAnim(0);
                break;
            case 1:
                SetFloatMove(1);
                isFacingRight = false;
                wamuuHorse.SetAnim(-1);
                break;
            case 2:
                SetFloatMove(1);
                isFacingRight = true;
                wamuuHorse.SetAnim(1);
                break;
        }
    }
}
