/*
 * List helpers of the toolkit: GetRandomValue picks one element at random.
 */
using System.Collections.Generic;

namespace TalraTia.Tech {
  public static class ListExtensions {
    public static T GetRandomValue<T>(this List<T> list) {
      return list[UnityEngine.Random.Range(0, list.Count)];
    }
  }
}
