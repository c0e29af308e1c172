using UnityEngine;

/// <summary>
/// An item the Player picks up by touching it: Pick runs with the Player's collider, then the item
/// is taken away.
/// </summary>
public class PickableItem : MonoBehaviour
{
    protected Collider2D _collider;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") return;
        _collider = collision;
        Pick();
        gameObject.SetActive(false);
    }

    protected virtual void Pick()
    {
    }
}
