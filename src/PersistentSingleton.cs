using UnityEngine;

public class PersistentSingleton<T> : MonoBehaviour where T : Component
{
    public static T Instance { get; private set; }

    /// <summary>
    /// The first instance survives scene loads. Later copies destroy their whole GameObject and
    /// return before DontDestroyOnLoad.
    /// </summary>
    protected virtual void Awake()
    {
        if (Instance == null)//instance가 null이라면
        {//어디에도 소속되지 않았다는 뜻. 즉, 이게 최초의 'this'가 되었다는 뜻
            Instance = this as T;//자신의 타입으로 캐스팅
        }
        else if (Instance != this)
        {
            Destroy(gameObject); return;
        }
        DontDestroyOnLoad(gameObject);
    }
}
