/*
 * Keeps the player's skin collection in a singleton that lasts across scene loads. On the first
 * Awake it copies every available skin from the SkinParameter asset into skinList. It marks a skin
 * as owned when its id has a saved PlayerPrefs key or the asset flags it unlocked or default, and
 * it restores saved reward-video counts. Later calls read and change these in-memory copies and
 * write each change straight to PlayerPrefs, keyed by skin id, so ownership, the worn skin, the
 * bought count and view counts survive restarts. OnRVWatched leads into UnlockSkin, which also
 * calls the optional Unlocker hook.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first copy to run Awake; any later copy destroys itself, so other scripts always
    /// reach this one kept object.
    /// </summary>
    public static InventoryManager instance;
    public static string UNLOCKED_SKIN = "UNLOCKED_SKIN_";
    public static string CURRENT_SKIN = "CURRENT_SKIN";
    /// <summary>
    /// Saves how many non-default Currency skins have been unlocked, kept in step by UnlockSkin and
    /// LockSkin.
    /// </summary>
    public static string CURRENCY_SKIN_BOUGHT = "CURRENCY_SKIN_BOUGHT";
    /// <summary>
    /// Joined with a skin id to name the key that stores that skin's watched-video count.
    /// </summary>
    public static string RV_WATCHED_SKIN = "RV_WATCH_SKIN_";
    public SkinParameter SkinParameter;


    [SerializeField]
    private List<SkinParameter.Skin> skinList;
    [SerializeField]
    private List<SkinParameter.Skin> playerSkinList;
    /// <summary>
    /// Id of the last skin flagged default, or of the first listed skin when none is flagged;
    /// GetCurrentSkin falls back to it.
    /// </summary>
    private string defaultSkin;

    public int SkinBoughtQuantity
    {
        get
        {
            return _skinBoughtQuantity;
        }
    }

    private int _skinBoughtQuantity;
    public InventoryUnlock Unlocker;

    private void Awake()
    {
        _skinBoughtQuantity = PlayerPrefs.GetInt(CURRENCY_SKIN_BOUGHT, 0);
        if (instance == null)
        {
            // The lists are filled before instance is set, so nothing reaches a half-built manager
            // through instance.
            InitializePlayerDatas();
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void InitializePlayerDatas()
    {
        try { using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) activity.Call<string>("debugetest", 200); } catch (System.Exception) { }
        skinList = new List<SkinParameter.Skin>();
        playerSkinList = new List<SkinParameter.Skin>();
        foreach (var item in SkinParameter.skins)
        {
            if (item.available)
            {
                // Working on a copy keeps runtime changes to unlocked and CurrentRV out of the
                // asset's own entries.
                var j = new SkinParameter.Skin(item);
                skinList.Add(j);
                // Owned ids are written back so the key exists from now on, even for skins owned
                // only through an asset flag.
                if (PlayerPrefs.HasKey(j.id) || j.unlocked || j.defaultSkin)
                {
                    if (j.defaultSkin)
                    {
                        defaultSkin = j.id;
                    }
                    j.unlocked = true;
                    playerSkinList.Add(j);
                    PlayerPrefs.SetInt(item.id, 1);
                }
                else
                {
                    j.unlocked = false;
                }

                // Only RV skins restore a saved count; other skins keep the CurrentRV value copied
                // from the asset.
                if (j.skinType == SkinType.RV)
                {
                    j.CurrentRV = PlayerPrefs.GetInt(RV_WATCHED_SKIN + j.id, 0);
                }
            }
        }
        if (string.IsNullOrEmpty(defaultSkin))
        {
            // Needs at least one available skin; with none, indexing the empty list throws.
            defaultSkin = skinList[0].id;
        }
    }

    /// <summary>
    /// Tous Les Skins
    /// </summary>
    /// <returns></returns>
    public List<SkinParameter.Skin> GetSkinList()
    {
        return skinList;
    }

    /// <summary>
    /// Skins que le joueur possede
    /// </summary>
    /// <returns></returns>
    public List<SkinParameter.Skin> GetPlayerSkinList()
    {
        return playerSkinList;
    }

    /// <summary>
    /// Tous les skins du type X
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<SkinParameter.Skin> GetSkinList(SkinType type)
    {
        List<SkinParameter.Skin> list = new List<SkinParameter.Skin>();
        foreach (var item in skinList)
        {
            if (item.skinType == type)
            {
                list.Add(item);
            }
        }

        return list;
    }

    /// <summary>
    /// Unknown ids do nothing; if ids repeat, the last match wins. The skin joins the owned list
    /// once, but the bought count below rises on every call for a non-default Currency skin,
    /// whether or not it was already owned.
    /// </summary>
    public void UnlockSkin(string id)
    {
        SkinParameter.Skin skin = null;

        foreach (var item in skinList)
        {
            if (item.id == id)
            {
                skin = item;
            }
        }

        if (skin != null)
        {
            skin.unlocked = true;
            if (!playerSkinList.Contains(skin))
            {
                playerSkinList.Add(skin);
            }
            PlayerPrefs.SetInt(skin.id, 1);

            if (Unlocker)
            {
                Unlocker.SkinUnlocked(skin);
            }

            if (skin.skinType == SkinType.Currency && !skin.defaultSkin)
            {
                _skinBoughtQuantity += 1;
                PlayerPrefs.SetInt(CURRENCY_SKIN_BOUGHT, _skinBoughtQuantity);
            }
        }
    }

    /// <summary>
    /// Deleting the key hides ownership on the next start only if the asset does not flag the skin
    /// unlocked or default, since InitializePlayerDatas also owns those.
    /// </summary>
    public void LockSkin(string id)
    {
        SkinParameter.Skin skin = null;

        foreach (var item in skinList)
        {
            if (item.id == id)
            {
                skin = item;
            }
        }

        if (skin != null)
        {
            skin.unlocked = false;
            if (playerSkinList.Contains(skin))
            {
                playerSkinList.Remove(skin);
            }

            PlayerPrefs.DeleteKey(skin.id);
            if (skin.skinType == SkinType.Currency && !skin.defaultSkin)
            {
                _skinBoughtQuantity -= 1;
                PlayerPrefs.SetInt(CURRENCY_SKIN_BOUGHT, _skinBoughtQuantity);
            }
        }
    }

    /// <summary>
    /// Fonction appelé lors d'un equipement du skin ID
    /// </summary>
    /// <param name="id"></param>
    public void UseSkin(string id)
    {
        // Only an owned id is saved as worn; an unowned or unknown id is ignored without error.
        foreach (var item in playerSkinList)
        {
            if (item.id == id)
            {
                PlayerPrefs.SetString(CURRENT_SKIN, item.id);
            }
        }
    }

    /// <summary>
    /// Obtenir le skin actuel
    /// </summary>
    /// <returns></returns>
    public SkinParameter.Skin GetCurrentSkin()
    {
        // GetSkin searches only owned skins, so a saved id that has since been locked falls
        // through. The result is then the first default-flagged skin, owned or not, or else the
        // first skin.
        SkinParameter.Skin find = GetSkin(PlayerPrefs.GetString(CURRENT_SKIN, defaultSkin));
        if (find != null)
        {
            return find;
        }
        else
        {
            foreach (var item in skinList)
            {
                if (item.defaultSkin)
                {
                    return item;
                }
            }

            return skinList[0];
        }
    }

    /// <summary>
    /// Null, empty and unknown ids all return 0, so the caller cannot tell them from the first
    /// skin.
    /// </summary>
    public int GetSkinIndex(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return 0;
        }
        for (int i = 0; i < skinList.Count; i++)
        {
            if (skinList[i].id == id)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Looks only among owned skins; GetSkinOwnOrNot below searches all of them.
    /// </summary>
    public SkinParameter.Skin GetSkin(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }
        foreach (var item in playerSkinList)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    public SkinParameter.Skin GetSkinOwnOrNot(string id)
    {
        foreach (var item in skinList)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    public List<SkinParameter.Skin> GetSkinToUnlock(SkinType type)
    {
        List<SkinParameter.Skin> list = new List<SkinParameter.Skin>();

        foreach (var item in skinList)
        {
            if (item.skinType == type && !item.unlocked)
            {
                list.Add(item);
            }
        }

        return list;
    }

    public SkinParameter.Skin GetRandomSkin()
    {
        // The integer overload of Random.Range excludes the upper bound, so any index from 0 to
        // Count-1 can come out, owned skins included.
        int index = Random.Range(0, skinList.Count);
        return skinList[index];
    }

    /// <summary>
    /// Each view is saved right away. With RVNeeded 3, views bring CurrentRV to 1, 2 and 3, and the
    /// third unlocks the skin. Because the test is &gt;=, any further view unlocks it again.
    /// UnlockSkin looks the skin up by id, so it acts on the skinList entry.
    /// </summary>
    public void OnRVWatched(SkinParameter.Skin skin)
    {
        try { using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) activity.Call<string>("debugetest", 201); } catch (System.Exception) { }
        skin.CurrentRV += 1;
        PlayerPrefs.SetInt(RV_WATCHED_SKIN + skin.id, skin.CurrentRV);

        if (skin.CurrentRV >= skin.RVNeeded)
        {
            UnlockSkin(skin.id);
        }
    }
}
