/*
 * Keeps one persistent manager that loads the saved key count on Awake (and again from
 * ComputeKeyCollected when the level key is taken) and lets callers spend keys
 * or check them against KeysNeededToOpen. Collecting a key disables its collider, fires its
 * "Collect" animator trigger and runs a DOTween sequence that moves, enlarges, holds and shrinks
 * it before destroying it through PoolKey. OnDestroy hides the current key and stops a running
 * sequence.
 */
using System.Collections.Generic;
using DG.Tweening;
using MileRa.Utils;
using UnityEngine;
using TalraTia.Tech;

public class KeysManager : SingletonMB<KeysManager>
{
    public int LevelsToWait = 2;
    public int KeysNeededToOpen = 3;
    public GameObject KeyPrefab;

    public float MinDistanceFromPlayer = 0.25f;
    public float MaxDistanceFromPlayer = 0.75f;

    public const string LAST_COLLECTED_KEY_LEVEL = "Dalmevan_Last_Collected_Key_Level";
    public const string TOTAL_COLLECTED_KEY = "Dalmevan_Total_Collected_Key";

    Queue<GameObject> _keysPool = new Queue<GameObject>();
    GameObject _currentKey;

    int _lastCollectedKey;
    int _currentKeys;
    public int CurrentKeys
    {
        get { return _currentKeys; }
    }

    Sequence _keySequence;

    private void Awake()
    {
        // Later duplicates destroy themselves before reading PlayerPrefs, so only the first
        // instance survives scene loads and holds the count.
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        // Both stored values default to 0 when absent.
        _lastCollectedKey = PlayerPrefs.GetInt(LAST_COLLECTED_KEY_LEVEL, 0);
        _currentKeys = PlayerPrefs.GetInt(TOTAL_COLLECTED_KEY, 0);
    }

    public void AskForKey()
    {
    }
    GameObject UnpoolKey()
    {
        // Each call builds a fresh copy reset to origin, unit scale and identity rotation, with
        // its collider re-enabled for pickup.
        GameObject keyInstance = Instantiate(KeyPrefab);
        keyInstance.transform.localPosition = Vector3.zero;
        keyInstance.transform.localScale = Vector3.one;
        keyInstance.transform.localRotation = Quaternion.identity;
        keyInstance.GetComponent<Collider>().enabled = true;
        keyInstance.SetActive(true);
        return keyInstance;
    }
    void PoolKey(GameObject key)
    {
        // Returning a key destroys it outright.
        Destroy(key);
    }

	void CreateKey()
    {
    }
    // The level key's ChestRoomKeysManager saves the shared total; this manager takes it from there.
    public void ComputeKeyCollected()
    {
        _currentKeys = PlayerPrefs.GetInt(TOTAL_COLLECTED_KEY, 0);
    }

    // This function is called when the Key is collected in the game
    public void CollectKey()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            activity.Call<string>("debugetest", new object[] { 210 });
        }
#endif
        ComputeKeyCollected();
        GameObject currentKey = _currentKey;
        // Turning the collider off first stops a second pickup while the animation runs.
        currentKey.GetComponent<Collider>().enabled = false;
        currentKey.GetComponent<Animator>().SetTrigger("Collect");

        _keySequence = DOTween.Sequence();
        // Timeline: it rises 10 units over 0–0.6s while moving 27 along z over 0–1s, and grows to
        // scale 2 during 0.2–0.4s; then it holds from 1s to 2s, shrinks to 0 by 2.1s, and is
        // destroyed.
        _keySequence.Append(currentKey.transform.DOMoveY( currentKey.transform.position.y + 10f, .6f));
        _keySequence.Insert(0f, currentKey.transform.DOMoveZ( currentKey.transform.position.z + 27f, 1f));
        _keySequence.Insert(.2f, currentKey.transform.DOScale(2f, .2f));
        _keySequence.AppendInterval(1f);
        _keySequence.Append(currentKey.transform.DOScale(0f, .1f));
        // The lambda captures the local copy, so this exact key is destroyed even if _currentKey
        // changes later.
        _keySequence.AppendCallback(()=>{ PoolKey(currentKey); });
    }

    private void OnDestroy() 
    {
        if(_currentKey != null)
        {
            _currentKey.SetActive(false);
        }
        // Only a sequence still playing is killed, so its tweens and destroy callback cannot run
        // afterwards.
        if(_keySequence != null && _keySequence.IsPlaying())
        {
            _keySequence.Kill();
        }
    }
    public void UseKeys(int quantityUsed)
    {
        // Nothing clamps the count: spending 5 with 3 held saves -2.
        _currentKeys -= quantityUsed;
        PlayerPrefs.SetInt(TOTAL_COLLECTED_KEY, _currentKeys);
    }

    public bool HasEnoughKey()
    {
        // With KeysNeededToOpen at 3, holding 3 keys returns true and 2 returns false.
        return _currentKeys >= KeysNeededToOpen;
    }
}
