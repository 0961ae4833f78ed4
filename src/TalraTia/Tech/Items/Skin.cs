/*
 * A skin: its preview body and shoe prefabs. Collecting it marks it collected in BinaryPrefs and
 * writes the store; UnCollect drops the mark.
 */
using UnityEngine;

namespace TalraTia.Tech.Items {
  [CreateAssetMenu(fileName = "Skin", menuName = "TalraTia/Items/Skin")]
  public class Skin : Item {
    public GameObject previewPrefab;
    public GameObject shoe;

    private string Key => "Skin_" + id;

    public bool IsCollected => BinaryPrefs.GetInt(Key) == 1;

    public override void Collect(int amount) {
      BinaryPrefs.SetInt(Key, 1);
      BinaryPrefs.ForceSave();
    }

    public void UnCollect() {
      BinaryPrefs.DeleteKey(Key);
    }
  }
}
