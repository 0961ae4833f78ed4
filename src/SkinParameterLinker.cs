/*
 * Holds a reference to a SkinParameter asset so a scene object can point at it.
 */
using UnityEngine;

public class SkinParameterLinker : MonoBehaviour
{
    public SkinParameter Skins;
}
