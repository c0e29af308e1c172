/*
 * Each Awake overwrites Instance, so the latest awakened component wins and nothing is destroyed.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Component
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
