/*
 * Starts the High Priestess intro the first time an object tagged Player enters this trigger, and
 * ignores every later entry.
 */
using UnityEngine;

public class AIHighPriestessTrigger : MonoBehaviour
{
    [SerializeField] AIHighPriestess aIHighPriestess;

    bool alreadyTriggered;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") { return; }
        if (alreadyTriggered) { return; }

        alreadyTriggered = true;
        aIHighPriestess.Intro();
    }
}
