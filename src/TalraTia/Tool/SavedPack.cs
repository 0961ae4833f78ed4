/*
 * Saved state of a pack, by its id (base of the shop's SavedBundle).
 */
namespace TalraTia.Tool {
  [System.Serializable]
  public class SavedPack {
    public string id;

    public SavedPack(string _id) {
      id = _id;
    }
  }
}
