/*
 * Drops a fish projectile beside the player. StartFish stores the target and sets the "fish"
 * animator trigger. AnimFish then reads the player's x and fires the gunner from 10 units to one
 * side, at the gunner's starting height. StartFish must run before AnimFish, because AnimFish
 * dereferences AlertTarget.
 */
using UnityEngine;

public class AIKarsFishSummon : MonoBehaviour
{
    [SerializeField] private GunnerVelocity fishSummon;
    private Vector2 gunnerSummonInitV2;

    private float playerX;
    private GameObject AlertTarget;
    private Animator anim;

    private void Start()
    {
        gunnerSummonInitV2 = fishSummon.transform.position;
        anim = GetComponent<Animator>();
    }

    public void StartFish(GameObject player)
    {
        AlertTarget = player;
        anim.SetTrigger("fish");
    }

    private void AnimFish()
    {
        playerX = AlertTarget.transform.position.x;

        // This is the integer overload of Random.Range, so it returns 0 or 1 and each side has
        // equal odds. The right-hand spot fires with false and the left-hand spot fires with true.
        if (Random.Range(0, 2) == 0)
        {
            fishSummon.transform.position = new Vector2(playerX + 10, gunnerSummonInitV2.y);
            fishSummon.Fire(false);
        }
        else
        {
            fishSummon.transform.position = new Vector2(playerX - 10, gunnerSummonInitV2.y);
            fishSummon.Fire(true);
        }
    }
}
