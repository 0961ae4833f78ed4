/*
 * Serializable holder grouping lists of box colliders, rigidbodies, mesh filters and mesh
 * renderers, editable in the inspector; it has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ExplosionObject
{
    [SerializeField]
    public List<BoxCollider> boxes; // handler box for position purpose

    [SerializeField]
    public List<Rigidbody> rigs; // physical actor of the gameobject

    [SerializeField]
    public List<MeshFilter> mehFilters; // visual handler of the gameobject

    [SerializeField]
    public List<MeshRenderer> renderers; // visual handler of the gameobject
}
