/*
 * Lets other code overwrite the referenced Damager's damage value.
 */
using UnityEngine;

public class UpdateDamager : MonoBehaviour
{
    [SerializeField]
    private Damager dmg;
    public void UpdateDmg (int d)
    {
        dmg.damage = d;
    }
}
