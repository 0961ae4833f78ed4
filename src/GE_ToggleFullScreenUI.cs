using UnityEngine;

/// <summary>
/// A fullscreen toggle button. Start records the startup resolution and, in a built player, keeps
/// the button only on WebGL and desktop platforms. In the editor the click instead disables the
/// button and activates its children; elsewhere it flips fullscreen and applies a matching
/// resolution.
/// </summary>
public class GE_ToggleFullScreenUI : MonoBehaviour
{
    int m_DefWidth;
    int m_DefHeight;
    void Start()
    {
        // Remember the original resolution of the game
        // so we can go back to it if we want to
        m_DefWidth = Screen.width;
        m_DefHeight = Screen.height;


        // If this is NOT the editor then toggle the full screen button.
        if (!Application.isEditor)
        {
            if
            (
                (Application.platform == RuntimePlatform.WebGLPlayer) ||
                (Application.platform == RuntimePlatform.WindowsPlayer) ||
          (Application.platform == RuntimePlatform.OSXPlayer) ||
          (Application.platform == RuntimePlatform.LinuxPlayer)
            )
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
    }

    public void OnButton_ToggleFullScreen()
    {
        if (Application.isEditor)
        {
            if (gameObject.activeSelf)
            {
                gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Toggle the full screen flag
            Screen.fullScreen = !Screen.fullScreen;

            // Reads the flag right after assigning it. False applies the current display
            // resolution with fullscreen on, and true applies the saved startup size in a window.
            if (!Screen.fullScreen)
            {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
                return;
            }

            Screen.SetResolution(m_DefWidth, m_DefHeight, false);
        }
    }
}
