/*
 * Turns a collider into a one-shot floor button. The first Player-tagged hit sinks it. If that
 * body belongs to the human player, one coin is also spawned and collected at the button, with its
 * effect.
 */
using UnityEngine;
using DG.Tweening;
using TalroDor.Internal.UI;

namespace TalroDor.DrawClimber
{

public class CoinButtonScript : MonoBehaviour
{
    public float yShift = -1f;
    bool _activated;


    private void OnCollisionEnter(Collision collision)
    {
        if (_activated) return;

        if (collision.collider.CompareTag("Player"))
        {
            // Set before the human-player check, so a hit by a non-human Player also uses the
            // button up.
            _activated = true;
            transform.DOLocalMoveY(yShift, .5f).SetRelative();
            Player player = collision.collider.gameObject.GetComponentInParent<Player>();

            if (player != null && player.GetIsPlayer())
            {
                RewardManager.SpawnCoin(transform.position, Quaternion.identity, transform).OnCollect();

                AAPoolManager.instance.SpawnCoinCollectedFX(transform, transform.position);
            }
        }
    }


}
}
