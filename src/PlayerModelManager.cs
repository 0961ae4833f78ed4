/*
 * Keeps the list of skins and the number of skins unlocked so far, storing that count in
 * PlayerPrefs so it survives restarts. The current price is worked out again from that count on
 * every read by SloMoUtils.GetItemPrice. Before each serialization the asset copies its own name
 * into myName and gives every skin its index in the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.Serialization;

[CreateAssetMenu]
public class PlayerModelManager : ScriptableObject, ISerializationCallbackReceiver
{
    public List<ScriptableShopElement> playerskins;
    public string myName;
    [SerializeField] private int _numberOfUnlock = 0;
    public int numberOfUnlock
    {
        get
        {
            // Every get reads PlayerPrefs again, so the field only holds the last value read; when
            // nothing has been stored yet the count is 0.
            _numberOfUnlock = PlayerPrefs.GetInt("myName_numberOfUnlock", 0);
            return _numberOfUnlock;
        }
        set
        {
            _numberOfUnlock = value;
            PlayerPrefs.SetInt("myName_numberOfUnlock", value);
        }
    }

    [SerializeField] private int _currentPrice = 0;
    public int currentPrice
    {
        get
        {
            _currentPrice = SloMoUtils.GetItemPrice(numberOfUnlock);
            return _currentPrice;
        }
    }

    public void OnBeforeSerialize()
    {
        myName = name;

        for (int i = 0; i < playerskins.Count; i++)
        {
            playerskins[i].orderInList = i;
        }
    }

    public void OnAfterDeserialize()
    {
    }
}
