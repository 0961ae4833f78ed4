/*
 * Gives a button a press effect. A click plays a light haptic, then shrinks the button and springs
 * it back, with input blocked while the tween runs. Separate handlers switch interactivity off at
 * game start and back on at game over. Each handler fetches the Button again if the cached
 * reference is missing.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public class ButtonAnimation : MonoBehaviour
{
    /// <summary>
    /// Captured in Awake; the press tween scales to 85% of this value and snaps back to it on
    /// completion.
    /// </summary>
    public Vector3 defaultLocalScale;
    public Button button;

    Tweener twenner;

    private void Awake()
    {
        defaultLocalScale = transform.localScale;
        button = GetComponent<Button>();
    }
    private void OnEnable()
    {
        // Re-enabling completes any tween left running, so a half-finished press cannot resume.
        if (twenner != null)
        {
            transform.DOKill(true);
        }
    }
    void OnUpdateWorldBuilder(int level)
    {
    }
    void OnGameStart()
    {
        if (this.button == null)
        {
            this.button = GetComponent<Button>();
        }
        if (this.button == null)
        {
            return;
        }        
        this.button.interactable = false;
    }

    void OnGameOver()
    {
        if (this.button == null)
        {
            this.button = GetComponent<Button>();
        }
        if (this.button == null)
        {
            return;
        }
        this.button.interactable = true;
    }

    void SetInterectable()
    {
        if (this.button == null)
        {
            this.button = GetComponent<Button>();
        }

        if (this.button != null)
        {
            this.button.interactable = true;
            if( this.button.image != null)
            {
                this.button.image.raycastTarget = true;
            }
        }
    }

    void SetNonInterectable()
    {
        if (this.button == null)
        {
            this.button = GetComponent<Button>();
        }

        if (this.button != null)
        {
            this.button.interactable = false;
            if( this.button.image != null)
            {
                this.button.image.raycastTarget = false;
            }
        }
    }
    

    public void OnClicked()
    {
        MMVibrationManager.Haptic(HapticTypes.LightImpact);

        // A running press is killed so that each new click starts from a fresh tween.
        if (twenner != null)
        {
            transform.DOKill();
        }

        // Scales to 0.85 of the default over 0.1 s, and the two Yoyo loops bring it back, about
        // 0.2 s in all. SetUpdate(true) lets it run while Time.timeScale is 0.
        twenner = transform.DOScale( this.defaultLocalScale* .85f, .10f).SetUpdate(true).SetLoops(2, LoopType.Yoyo)
                .OnStart(() => { 
                    SetNonInterectable();
                })
                .OnUpdate(() => { })
                .OnComplete(() => {
                    SetInterectable();
                    transform.localScale = this.defaultLocalScale;
                    twenner = null;
                });
    }
}
