/*
 * Scene changes by build index, all asynchronous: the caller gets the AsyncOperation and may hold
 * the activation back (allowSceneActivation). The next scene after the last one is the first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class AASceneManager
{
    public static AsyncOperation LoadScene(int buildIndex)
    {
        return SceneManager.LoadSceneAsync(buildIndex);
    }

    public static AsyncOperation LoadFirstScene()
    {
        return LoadScene(0);
    }

    public static AsyncOperation LoadNextScene()
    {
        return LoadScene((SceneManager.GetActiveScene().buildIndex + 1) % SceneManager.sceneCountInBuildSettings);
    }

    public static AsyncOperation ReLoadScene()
    {
        return LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
