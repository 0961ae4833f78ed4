/*
 * Builds one SkinSlot under this object for every skin in InventoryManager's full list, and asks
 * each slot to refresh whenever the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinList : MonoBehaviour
{
    public SkinSlot skinSlotPrefab;
    private List<SkinSlot> slotList = new List<SkinSlot>();
    private void Start()
    {
        foreach (var item in InventoryManager.instance.GetSkinList())
        {
            SkinSlot newSlot = Instantiate(skinSlotPrefab);
            // Setting transform.parent keeps the world transform, so the scale is reset to one
            // afterwards.
            newSlot.transform.parent = transform;
            newSlot.transform.position = Vector3.zero;
            newSlot.transform.localScale = Vector3.one;
            newSlot.skin = item;
            slotList.Add(newSlot);
        }
    }

    public void UpdateList()
    {
        foreach (var item in slotList)
        {
            item.Refresh();
        }
    }

    private void OnEnable()
    {
        // On the first enable this runs before Start, while slotList is still empty; slots then
        // draw themselves in their own Start. UpdateList passes no selection, so every
        // SelectedBorder is hidden.
        UpdateList();
    }

    void Update()
    {

    }
}
