/*
 * Extends the grid refresh to show key progress. The first CurrentKeys images in Keys turn white
 * with their KeyAnims object shown, and the rest turn black with it hidden.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;

public class SkinShopChestGrid : SkinShopGrid
{
    public List<Image> Keys;
    public List<Animator> KeyAnims;

    public override void Refresh(string currentSelectedId)
    {
        base.Refresh(currentSelectedId);

        int currentKeys = KeysManager.Instance.CurrentKeys;
        int keysNeeded = KeysManager.Instance.KeysNeededToOpen;

        // Keys and KeyAnims pair by index. With 3 keys and CurrentKeys 2, icons 0 and 1 are white
        // and animated, and icon 2 is black.
        for (int i = 0; i < Keys.Count; i++)
        {
            var image = Keys[i];
            if(i < currentKeys)
            {
                image.color = Color.white;
                KeyAnims[i].gameObject.SetActive(true);
            }
            else
            {
                image.color = Color.black;
                KeyAnims[i].gameObject.SetActive(false);
            }
        }
    }
}
