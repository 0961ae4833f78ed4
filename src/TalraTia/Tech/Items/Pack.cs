/*
 * A pack of items (a reward, a bundle): contents name each item by id with an amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.Items {
  public class Pack : ScriptableObject {
    public int id;
    public string packName;
    public Sprite image;
    public Color color = Color.white;
    public List<PackContent> contents = new List<PackContent>();
  }

  [Serializable]
  public struct PackContent {
    public int id;
    public int amount;

    public PackContent(int id, int amount) {
      this.id = id;
      this.amount = amount;
    }
  }
}
