using System;
using System.Collections.Generic;
using TalroDor.DrawClimber;
using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>One level of the arm upgrade: the pieces laid along the drawn spline, their order, materials, colours and scale.</summary>
    [Serializable]
    public class ElementSkinUpgrade
    {
        public List<GameObject> armsGameObjects = new List<GameObject>();
        public PREFAB_MODE prefabOrder;
        public List<Material> armsMaterials = new List<Material>();
        public List<Color> armsColors = new List<Color>();
        public Vector3 armScale = Vector3.one;
    }
}
