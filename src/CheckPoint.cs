/*
 * Saves this checkpoint to TempData on the player's first touch.
 */
using UnityEngine;

//•GameLevel ΔΔ•
public class CheckPoint : MonoBehaviour
{
    public int checkPointID = 0;
    public int tilemapID = 0;

    [SerializeField] private Animator anim;

    private bool alreadyTriggered = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") return;

        if (alreadyTriggered) return;
        alreadyTriggered = true;

        //Get TempData
        int lastCheckPointID = TempData.GetCheckPointID();

        //Timer ΔΔ ↑
        Singleton<GameTimer>.Instance.CheckPoint();

        //•Decide•
        if (checkPointID == lastCheckPointID) return;
        anim.SetTrigger("on");

        // The offset is local to the parent: parent at (10, 0) and checkpoint at (12, 3) store 2
        // and 3.
        Transform parentTransform = transform.parent.transform;
        TempData.CheckPoint(checkPointID, tilemapID, transform.position.x - parentTransform.position.x, transform.position.y - parentTransform.position.y);
    }
}
