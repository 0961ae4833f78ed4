/*
 * Flies won items from an origin to a destination. NewGenericRewardAnimation sends count
 * particles one after the other; each arrival raises ItemGrouped, and the last one
 * OnGroupedCompleted.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace TalraTia.Tech.Items {
  public class ItemParticlesAnimator : SingletonMB<ItemParticlesAnimator> {
    public event Action<ItemParticlesAnimation> ItemGrouped;
    public event Action<ItemParticlesAnimation> OnGroupedCompleted;

    public void NewGenericRewardAnimation(Item item, ItemAnimationData data, int count, Transform origin,
      Vector3 destination, float delay = 0f) {
      // One record is shared by every particle's callback; its arrived count shows when the whole
      // group is in.
      var animation = new ItemParticlesAnimation { item = item, itemAnimationData = data, count = count };
      for (int i = 0; i < count; i++) {
        GameObject particle = null;
        if (data.particlePrefab != null) {
          particle = Instantiate(data.particlePrefab, origin.position, Quaternion.identity, transform);
          // Particle i leaves delay + i × interval seconds in: with delay 0, interval 0.05 and
          // duration 0.6, the third (i = 2) leaves at 0.1 s and lands at 0.7 s.
          particle.transform.DOMove(destination, data.duration).SetDelay(delay + i * data.interval);
        }

        // The arrival is scheduled even without a prefab, so the events still fire, with particle
        // null.
        DOVirtual.DelayedCall(delay + i * data.interval + data.duration, () => Arrived(animation, particle));
      }
    }

    private void Arrived(ItemParticlesAnimation animation, GameObject particle) {
      if (particle != null) {
        Destroy(particle);
      }

      animation.arrived++;
      ItemGrouped?.Invoke(animation);
      // Raised once, by the count-th arrival; with count 0 no arrival is scheduled and it never
      // fires.
      if (animation.arrived == animation.count) {
        OnGroupedCompleted?.Invoke(animation);
      }
    }
  }

  public class ItemParticlesAnimation {
    public Item item;
    public ItemAnimationData itemAnimationData;
    public int count;
    public int arrived;
  }
}
