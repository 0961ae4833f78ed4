/*
 * Loads the scene at build index 0 as soon as this object wakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FakeScene : MonoBehaviour
{
    private void Awake()
    {
        SceneManager.LoadScene(0);
    }
}
