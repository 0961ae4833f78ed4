/*
 * Keeps the list of spawned chests under chestGrid. FillGrid tops the list up to a requested
 * count, IsChestAvailable reports whether any chest is still closed, and Clean stops and destroys
 * every chest.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.ChestRoom {
  public class ChestArea : MonoBehaviour {
    public Chest chest;
    public GameObject chestGrid;

    private readonly List<Chest> chests = new List<Chest>();

    public void FillGrid(int _numberOfChests) {
      // Only the shortfall is created. For example, with 3 existing and 5 requested, 2 are created
      // with idle delays 0 s and 0.1 s; a request at or below the count creates none.
      int _numberOfChestsToCreate = _numberOfChests - chests.Count;
      float _delay = 0;
      for (int _i = 0; _i < _numberOfChestsToCreate; _i++) {
        GameObject _chest = Instantiate(chest.gameObject, chestGrid.transform);
        chests.Add(_chest.GetComponent<Chest>());
        
        chests[chests.Count - 1].SetUp(_delay);
        _delay += 0.1f;
      }
    }
    
    public bool IsChestAvailable() {
      for (int _i = 0; _i < chests.Count; _i++) {
        if (!chests[_i].isOpen) {
          return true;
        }
      }

      return false;
    }

    public void Clean() {
      for (int _i = 0; _i < chests.Count; _i++) {
        chests[_i].Clean();
        DestroyImmediate(chests[_i].gameObject);
      }
      
      chests.Clear();
    }
  }
}
