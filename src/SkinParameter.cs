/*
 * Asset that holds the skin catalogue and shop numbers; InventoryManager copies each available
 * Skin at start and keeps runtime state on those copies.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinParameter : ScriptableObject
{
    [System.Serializable]
    public class Skin
    {
        public bool defaultSkin;
        public bool unlocked;
        /// <summary>
        /// Skins set to false are left out of InventoryManager entirely.
        /// </summary>
        public bool available = true;
        public bool isNew = false;
        public string id;

        public Material DrawingMaterial;
        public GameObject Wheels;
        public Vector3 WheelRotation = Vector3.zero;
        public Vector3 WheelScale = Vector3.one;

        public Sprite icon;
        public Sprite lockedIcon;

        public SkinType skinType;

        /// <summary>
        /// Width and height in UI units that SkinSlot gives its icon.
        /// </summary>
        public float IconSize = 256;
        public Vector2 IconShopPosition = Vector2.zero;


        /// <summary>
        /// OnRVWatched unlocks an RV skin once CurrentRV, the saved view count, reaches this
        /// number.
        /// </summary>
        public int RVNeeded;
        public int CurrentRV;

        public Skin()
        {

        }

        /// <summary>
        /// Reference fields such as the material, prefab and sprites point at the same assets;
        /// value fields are copied.
        /// </summary>
        public Skin(Skin other)
        {
            defaultSkin = other.defaultSkin;
            unlocked = other.unlocked;
            available = other.available;
            isNew = other.isNew;
            id = other.id;
            DrawingMaterial = other.DrawingMaterial;
            Wheels = other.Wheels;
            WheelScale = other.WheelScale;
            WheelRotation = other.WheelRotation;
            icon = other.icon;
            lockedIcon = other.lockedIcon;
            skinType = other.skinType;
            IconSize = other.IconSize;
            IconShopPosition = other.IconShopPosition;
            RVNeeded = other.RVNeeded;
            CurrentRV = other.CurrentRV;
        }
    }

    public List<Skin> skins;
    public int[] RandomSkinCost;
    public int RVCurrencyGain;
    public Vector3 SkinInGameRatio;
}
