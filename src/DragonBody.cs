/*
 * Makes a chain of segments trail the dragon transform. Each frame, each segment after the first
 * steps toward the one before it only while farther apart than bodyDis, then rotates to face it
 * and flips on y when it lies to that segment's right. spriteRenderers must line up index for
 * index with bodylist, and the hand checks need at least 21 segments. BodyBall stacks every
 * segment on the dragon; BodyDis0 and BodyDis1 set the gap to 0 or 1.25.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragonBody : MonoBehaviour
{
    public Transform dragon;
    public List<Transform> bodylist = new List<Transform>();
    public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    public float moveSpeed = 30f;
    public SpriteRenderer[] hands;
    private float bodyDis = 1.25f;
    private Vector2 targetDirection;

    void Update()
    {
        PivotMove();
    }

    public void BodyBall()
    {
        for(int i = 0; i < bodylist.Count; i++)
        {
            bodylist[i].position = dragon.position;
        }
    }
    public void BodyDis1()
    {
        bodyDis = 1.25f;
    }
    public void BodyDis0()
    {
        bodyDis = 0;
    }
    private void PivotMove()
    {
        for(int i = 1; i < bodylist.Count; i++)
        {
            if (Vector2.Distance(bodylist[i].position, bodylist[i-1].position) > bodyDis)
            {
                // Segments within bodyDis stay put, which keeps a fixed spacing. With bodyDis 0,
                // every segment keeps closing in on the one ahead of it.
                bodylist[i].position = Vector2.MoveTowards(bodylist[i].position, bodylist[i-1].position, Time.deltaTime * moveSpeed);
            }
            targetDirection = bodylist[i-1].position - bodylist[i].position;
            spriteRenderers[i].transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(targetDirection.y, targetDirection.x) * Mathf.Rad2Deg, Vector3.forward);
            if(bodylist[i].position.x > bodylist[i-1].position.x) {
                spriteRenderers[i].flipY = true;
            } else {
                spriteRenderers[i].flipY = false;
            }
        }
        // Hands 0 and 1 copy the flip of segment 10 relative to 9, and hands 2 and 3 that of
        // segment 20 relative to 19.
        if(bodylist[10].position.x > bodylist[9].position.x) {
            hands[0].flipY = true;
            hands[1].flipY = true;
        } else {
            hands[0].flipY = false;
            hands[1].flipY = false;
        }
        if(bodylist[20].position.x > bodylist[19].position.x) {
            hands[2].flipY = true;
            hands[3].flipY = true;
        } else {
            hands[2].flipY = false;
            hands[3].flipY = false;
        }
    }
}
