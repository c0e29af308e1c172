/*
 * Fits a pit to its center collider at start and, when the player enters its trigger, hands them
 * startPoint through PlayerControl.Abysm.
 */
using UnityEngine;
using UnityEngine.UI;

//•GameLevel ΔΔ•
public class Abysm : MonoBehaviour
{
    [Header("Abysm")]
    [SerializeField] private Transform startPoint;
    [SerializeField] private BoxCollider2D center;
    [SerializeField] private Transform left;
    [SerializeField] private Transform right;
    [SerializeField] private BoxCollider2D bottom;

    private void Start()
    {
        float centerX = transform.position.x;

        //Set Bottom
        float borderL = center.size.x;
        bottom.size = new Vector2(borderL, 1);

        //Set left、right
        borderL = center.size.x / 2 + 0.5f;
        float sideX = centerX - borderL;
        left.position = new Vector2(sideX, left.position.y);
        sideX = centerX + borderL;
        right.position = new Vector2(sideX, right.position.y);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") return;
 
        collision.gameObject.GetComponent<PlayerControl>().Abysm(startPoint);
    }
}
