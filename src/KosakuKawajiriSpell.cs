using UnityEngine;

/// <summary>
/// No behaviour; the spell logic lives in AIKosakuKawajiri.AnimSpell.
/// </summary>
public class KosakuKawajiriSpell : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
