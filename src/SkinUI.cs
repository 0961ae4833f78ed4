/*
 * Shows owned skins out of all skins, as text like "3 / 10" and as a bar fill, recomputed at Start
 * and on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinUI : MonoBehaviour
{
    public Text skinProgressText;
    public Image skinProgressBar;
    // Start is called before the first frame update
    void Start()
    {
        skinProgressText.text = InventoryManager.instance.GetPlayerSkinList().Count.ToString() + " / " + InventoryManager.instance.GetSkinList().Count.ToString();
        // The float casts make 3 of 10 give 0.3 rather than integer 0; an empty skin list gives
        // 0/0, which is NaN.
        skinProgressBar.fillAmount = (float)InventoryManager.instance.GetPlayerSkinList().Count / (float)InventoryManager.instance.GetSkinList().Count;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        skinProgressText.text = InventoryManager.instance.GetPlayerSkinList().Count.ToString() + " / " + InventoryManager.instance.GetSkinList().Count.ToString();
        skinProgressBar.fillAmount = (float)InventoryManager.instance.GetPlayerSkinList().Count / (float)InventoryManager.instance.GetSkinList().Count;
    }
}
