/*
 * Makes each object tagged Bullet that enters the trigger inactive, then fires gunnerBullet from
 * where it was.
 */
using UnityEngine;

public class WhiteAlbumShield : MonoBehaviour
{
    [SerializeField] private GunnerPosition gunnerBullet;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Bullet")
        {
            collision.gameObject.SetActive(false);
            gunnerBullet.transform.position= collision.transform.position;
            gunnerBullet.Fire(true, null);
        }
    }
}
