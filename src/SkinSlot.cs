/*
 * One cell of the skin shop grid. Refresh draws the assigned skin as owned or locked, sizes and
 * places its icon from the skin's shop settings, and shows the video counter. A click forwards the
 * skin to SkinShopManager, and PlayRVFX runs a timed fade effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TalraTia.Tech;

public class SkinSlot : MonoBehaviour
{
    public SkinParameter.Skin skin;
    public Image icon;
    public Color LockedIconColor;
    public GameObject SelectedBorder;
    public GameObject RVDock;
    public Text RVProgress;
    public Text AchievementProgress;
    public GameObject NewIcon;
    public GameObject CurrentAnimated;
    public GameObject InfosBorder;
    public RectTransform Dock;
    public GameObject TutorialFX;


    public GameObject RVFX;

    private void Start()
    {
        RVFX.SetActive(false);
        // On first show, the border lights up only if this slot holds the skin being worn.
        Refresh(InventoryManager.instance.GetCurrentSkin().id);
        CurrentAnimated.SetActive(false);
    }

    public void Refresh(string selected = "")
    {
        // A locked skin shows lockedIcon tinted with LockedIconColor. overrideSprite replaces what
        // is drawn without changing the Image's own sprite.
        if (!skin.unlocked)
        {
            icon.color = LockedIconColor;
            icon.overrideSprite = skin.lockedIcon;
        }
        else
        {
            icon.color = Color.white;
            icon.overrideSprite = skin.icon;
        }

        icon.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(skin.IconSize, skin.IconSize);
        icon.transform.localPosition = new Vector3(skin.IconShopPosition.x, skin.IconShopPosition.y);

        if (SelectedBorder != null)
        {
            SelectedBorder.SetActive(selected == skin.id);
        }

        RVDock.SetActive(skin.skinType == SkinType.RV);

        // The info border shows only for RV skins not yet owned.
        InfosBorder.SetActive(!skin.unlocked && skin.skinType == SkinType.RV);

        // Shows, for example, "2/5" after two of five views.
        RVProgress.text = skin.CurrentRV + "/" + skin.RVNeeded;

        if (NewIcon != null)
        {
            NewIcon.SetActive(skin.isNew);
        }
    }

    public void UseSkin()
    {
        // Cleared in memory only; nothing here saves it.
        skin.isNew = false;
        SkinShopManager.Instance.OnSkinClicked(skin);
    }

    public void SetSkin(SkinParameter.Skin newSkin)
    {
        skin = newSkin;
        // Also forces the locked tint to black, replacing any colour set in the inspector.
        LockedIconColor = Color.black;
    }

    public void PlayRVFX()
    {
        StartCoroutine(OnRVFX());
    }

    /// <summary>
    /// The effect lasts 2 seconds in all: a 0.5 s fade-in starting from the CanvasGroup's current
    /// alpha, a hold until 1.5 s, then a 0.5 s fade-out before it is hidden.
    /// </summary>
    IEnumerator OnRVFX()
    {
        CurrentAnimated.SetActive(true);
        RVFX.SetActive(true);
        RVFX.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        yield return new WaitForSeconds(1.5f);
        CurrentAnimated.SetActive(false);
        RVFX.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        RVFX.SetActive(false);
    }
}
