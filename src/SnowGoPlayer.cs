using UnityEngine;

/// <summary>
/// A player whose attack, jump attack, air jump and skill overrides are empty, so only horizontal
/// speed changes. Holding left lowers vx by 1 per call down to 4, holding right raises it up to 12,
/// and with neither arrow held vx resets to normalSpeed.
/// </summary>
public class SnowGoPlayer : PlayerControl
{
    [SerializeField] private float normalSpeed = 8;
    private readonly float minSpeed = 4;
    private readonly float maxSpeed = 12;

    protected override void HorizontalMovement()
    {
        if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
        {
            SetFloatMove(0);
            // Starting from 8, holding left gives 7, 6, 5, 4 and then stays at 4.
            if (vx <= minSpeed)
                vx = minSpeed;
            else
                vx--;
        }
        else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
        {
            SetFloatMove(1);
            if (vx >= maxSpeed)
                vx = maxSpeed;
            else
                vx++;
        }
        else
        {
            SetFloatMove(0.5f);
            vx = normalSpeed;
        }
    }

    protected override void Attack()
    {
    }

    protected override void JumpAttack()
    {
    }

    protected override void JumpJump()
    {
    }

    protected override void CharSkill()
    {
    }
}
