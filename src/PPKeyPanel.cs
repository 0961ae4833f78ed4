/*
 * Key panel that shows the remaining keys as a count, fixed at three, instead of separate key
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;
public class PPKeyPanel : KeyPanel
{
    [SerializeField]
    Text _keyCountText;
    internal override void RemoveKey()
    {
        _nextKey++;
        // Shows the keys left; after one use it reads "x2".
        _keyCountText.text = "x" + (3 - _nextKey);
    }

    public override void ResetKeys()
    {
        _nextKey = 0;
        _keyCountText.text = "x" + (3 - _nextKey);
    }

    public override bool LastKey()
    {
        return _nextKey >= 3;
    }
}
