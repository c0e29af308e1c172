/*
 * Scene loading helpers: Named loads a scene by name synchronously, while StageSelect and Level
 * start async loads of build indices 1 and 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class LoadScene
{
    public static void Named(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public static AsyncOperation StageSelect()
    {
        return SceneManager.LoadSceneAsync(1);//StageSelect
    }
    public static AsyncOperation Level()
    {
        return SceneManager.LoadSceneAsync(2);
    }
}
