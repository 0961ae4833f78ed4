/*
 * Shows keys as objects and hides one per RemoveKey; LastKey is true once every key has been used.
 */
using UnityEngine;
public class KeyPanel : MonoBehaviour
{
    [SerializeField]
    protected GameObject[] _Keys;
    protected int _nextKey;

    internal virtual void RemoveKey()
    {
        // Callers check LastKey first, because indexing past the end throws.
        _Keys[_nextKey].SetActive(false);
        _nextKey++;
    }

    public virtual bool LastKey()
    {
        return _nextKey >= _Keys.Length;
    }

    public virtual void ResetKeys()
    { 
        _nextKey = 0;
        foreach(GameObject key in _Keys)
        {
            key.SetActive(true);
        }
    }
}
