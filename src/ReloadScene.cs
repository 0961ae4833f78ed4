/*
 * Button click handler that loads build-index scene 0 through AASceneManager.
 */
using UnityEngine;

public class ReloadScene : MonoBehaviour
{
    void Awake()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClicked);
    }

    void OnClicked()
    {
        AASceneManager.LoadScene(0);
    }
}
