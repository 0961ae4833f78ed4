/*
 * Empty hook that InventoryManager calls after each unlock; subclasses override SkinUnlocked to
 * react.
 */
using UnityEngine;

public class InventoryUnlock : MonoBehaviour
{
    public virtual void SkinUnlocked(SkinParameter.Skin skin)
    {
        
    }
}
