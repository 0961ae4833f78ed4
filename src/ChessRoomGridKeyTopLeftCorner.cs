/*
 * Shows the player's chest keys as three icons. The count lives in PlayerPrefs under "keyCount",
 * so the getter re-reads storage on every access. The setter saves the value and redraws. With
 * zero keys the panel is fully hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChessRoomGridKeyTopLeftCorner : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    [SerializeField] int _keyCount;
    public int keyCount
    {
        get {
            _keyCount = PlayerPrefs.GetInt("keyCount", 0);
            return _keyCount;
        }
        set {
            _keyCount = value;
            PlayerPrefs.SetInt("keyCount",_keyCount);
            UpdateVisibility(); 
        }
    }
    public List<Image> images;
    public List<Image> images2;
    public Color colorEnabled;
    public Color colorDisabled;

    public GameObject KEYS_PARENT;

    Vector3 defaultScaleImage;

    void Awake()
    {
        canvasGroup.alpha = 0f;
        defaultScaleImage = images[0].transform.localScale;
    }

    void Start()
    {
        canvasGroup.alpha = 0f;
    }

    public void UpdateVisibility()
    {
        if (keyCount == 0)
        {
            canvasGroup.alpha = 0f;
            KEYS_PARENT.gameObject.SetActive(false);
        }
        else
        {
            canvasGroup.alpha = 1f;
            KEYS_PARENT.gameObject.SetActive(true);
        }

        // There are three fixed slots, so both image lists need at least three entries. For
        // example, keyCount 2 lights slots 0 and 1 and dims slot 2, and any count above 3 lights
        // all three.
        for (int i = 0; i < 3; i++)
        {
            images[i].color = ((i < keyCount) ? colorEnabled : colorDisabled);
            images2[i].color = images[i].color;
        }
    }
}
