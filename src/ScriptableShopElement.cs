/*
 * Base for shop items whose unlocked, selected and in-use flags are stored in PlayerPrefsX under
 * myName plus the flag name, so each flag survives restarts. Getters read storage on every access.
 * Setters write the new value and raise OnStateChanged only when it differs from the last value
 * read or set.
 */
using UnityEngine;
using UnityEngine.Events;


[System.Serializable]
public class OnStateChanged : UnityEvent<ScriptableShopElement> { }

public class ScriptableShopElement : ScriptableObject
{
    /// <summary>
    /// Listeners receive the element that changed. The event fires once for each set that changes a
    /// value, so one purchase that sets all three flags can raise it three times.
    /// </summary>
    public OnStateChanged OnStateChanged;
    public int price;
    public int orderInList;
    public Sprite icone;

    public virtual string myName { get { return name; } }

    /// <summary>
    /// All three setters share this scratch flag; it only carries the "changed or not" result
    /// inside one set call.
    /// </summary>
    private bool doInvoke;

    [SerializeField] private bool _isUnlocked = false;
    public bool isUnlocked
    {
        get
        {
            _isUnlocked = PlayerPrefsX.GetBool(myName + "isUnlocked", false);
            return _isUnlocked;
        }
        set
        {
            doInvoke = false;
            // The new value is compared with the cached field, which the getter refreshes from
            // storage. Setting a value the field already holds writes nothing and raises no event.
            if (_isUnlocked != value)
            {
                doInvoke = true;
            }
            _isUnlocked = value;
            if (doInvoke)
            {
                PlayerPrefsX.SetBool(myName + "isUnlocked", value);
                OnStateChanged.Invoke(this);
            }
        }
    }

    [SerializeField] private bool _isSelected = false;
    public bool isSelected
    {
        get
        {
            _isSelected = PlayerPrefsX.GetBool(myName + "isSelected", false);
            return _isSelected;
        }
        set
        {
            doInvoke = false;
            if (_isSelected != value)
            {
                doInvoke = true;
            }
            _isSelected = value;
            if (doInvoke)
            {
                PlayerPrefsX.SetBool(myName + "isSelected", value);
                OnStateChanged.Invoke(this);
            }
        }
    }

    [SerializeField] private bool _isInUse = false;
    public bool isInUse
    {
        get
        {
            _isInUse = PlayerPrefsX.GetBool(myName + "isInUse", false);
            return _isInUse;
        }
        set
        {
            doInvoke = false;
            if (_isInUse != value)
            {
                doInvoke=true;
            }
            _isInUse = value;
            if(doInvoke)
            {
                PlayerPrefsX.SetBool(myName + "isInUse", value);
                OnStateChanged.Invoke(this);
            }
        }
    }


}
