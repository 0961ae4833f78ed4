/*
 * Hazard trigger. A Player-tagged collider with a PlayerBase above it spawns 3-second death FX at
 * the player's current position, and that player is respawned.
 */
using UnityEngine;
using TalroDor.DrawClimber;

public class SpikeScript : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerBase player = other.gameObject.GetComponentInParent<PlayerBase>();

            if (player != null)
            {
                Vector3 playerPos = player.transform.position;
                AAPoolManager.instance.SpawnDeathFX(transform, playerPos, 3f);
                player.RespawnPlayer();
            }
        }
    }
}
