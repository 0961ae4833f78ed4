/*
 * A shop skin that holds a material, which SetColor tints only when canBeColored is set; myName
 * returns the asset name that is copied into _myName whenever the asset is serialized.
 */
using UnityEngine;

using Sirenix.Serialization;

[CreateAssetMenu]
public class PlayerSkin : ScriptableShopElement, ISerializationCallbackReceiver
{
    [SerializeField] private Material material;
    [SerializeField] private bool canBeColored;
    public Color myColor;
    [SerializeField] private string _myName;

    public Material GetMaterial()
    {
        return material;
    }

    public void SetColor(Color c)
    {
        if (canBeColored)
        {
            // Changes the material asset itself, so everything that shares this material takes the
            // new color.
            material.color = c;
        }
    }

    public override string myName
    {
        get { return _myName; }
    }

    public void OnBeforeSerialize()
    {
        _myName = name;
    }

    public void OnAfterDeserialize()
    {
    }
}
