/*
 * Serializable container for a list of ground prefabs, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SplineSkin
{
    [SerializeField]
    public List<GameObject> groundPrefabs = new List<GameObject>();
}
