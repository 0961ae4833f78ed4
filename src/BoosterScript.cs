/*
 * One-shot boost pad. The first Player-tagged collider to enter triggers a heavy haptic, and a
 * five-vector boost list built from BoostPower and BoostDuration goes to that player's PlayerBase
 * along with boost FX. The pad then deactivates itself.
 */
using System.Collections.Generic;
using UnityEngine;
using TalroDor.Internal;
using TalroDor.DrawClimber;
using DG.Tweening;

public class BoosterScript : MonoBehaviour
{
    private bool hasStarted;

    public float BoostPower = 3;

    public float BoostDuration = 2;

    private PlayerBase player;

    Vector3 boostDir;

    public GameObject objectToHide;

    private void OnTriggerEnter(Collider other)
    {
        if (hasStarted)
            return;

        if (other.CompareTag("Player"))
        {
            HapticHelper.HeavyImpact();
            hasStarted = true;

            List<Vector3> boost = new List<Vector3>();
            // With BoostPower 3 and BoostDuration 2 the list is (3,0.3,0), (0,0,0), (0,0.75,6),
            // (0,0,0), (1.5,1,2). Abs keeps the first y non-negative even when BoostPower is
            // negative.
            boost.Add(new Vector3(BoostPower, Mathf.Abs(BoostPower * 0.1f), 0));
            boost.Add(new Vector3(0, 0, 0));
            boost.Add(new Vector3(0, BoostPower * 0.25f, BoostPower * 2));
            boost.Add(new Vector3(0, 0, 0));
            boost.Add(new Vector3(BoostPower * 0.5f, 1, BoostDuration));

            player = other.gameObject.GetComponentInParent<PlayerBase>();
            if (player)
            {
                AAPoolManager.instance.SpawnBoostFX(player.transform, player.transform.position, BoostDuration);
                player.Boost(boost);
            }

            // This runs even when no PlayerBase was found, so the pad is spent either way.
            gameObject.SetActive(false);
        }
    }


    private void OnDestroy()
    {
        transform.DOKill();
        player = null;
    }
}
