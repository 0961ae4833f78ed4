using System;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    public static class UOUtility
    {
        /// <summary>A new object with the given components, child of parent at its origin.</summary>
        public static GameObject Create(string name, GameObject parent, params Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            return go;
        }
    }
}
