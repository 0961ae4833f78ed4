/*
 * Keeps a list of tweens and, while any remain, runs a coroutine on the owner that checks them
 * each frame and drops the completed ones. When the list empties the coroutine ends, and the next
 * EnqueueAction starts a new one. The owner must be active, since the coroutine runs on it.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class DotweenQueue
    {
        private readonly MonoBehaviour _owner;
        private readonly List<Tween> _tweens = new List<Tween>();
        private Coroutine _internalCoroutine;

        public DotweenQueue(MonoBehaviour owner)
        {
            _owner = owner;
        }

        private void StartLoop()
        {
            _internalCoroutine = _owner.StartCoroutine(Process());
        }

        private void StopLoop()
        {
            if (_internalCoroutine != null)
            {
                _owner.StopCoroutine(_internalCoroutine);
            }

            _internalCoroutine = null;
        }

        public void EnqueueAction(Tween tween)
        {
            _tweens.Add(tween);

            // Only one loop runs at a time: the field is null only before the first enqueue or
            // after the loop has stopped.
            if (_internalCoroutine == null)
            {
                StartLoop();
            }
        }

        public void DequeueAction(Tween tween)
        {
            _tweens.Remove(tween);
        }

        public int Count()
        {
            if (_tweens == null) return 0;
            return _tweens.Count;
        }

        private IEnumerator Process()
        {
            while (true)
            {
                if (_tweens.Count <= 0)
                {
                    break;
                }
                foreach (Tween tween in _tweens)
                {
                    if (tween.IsComplete())
                    {
                        DequeueAction(tween);
                        // Leaving the foreach right after the removal avoids enumerating a
                        // modified list, so at most one tween goes per frame: three finishing
                        // together take three frames to clear.
                        break;
                    }
                }
                yield return 0;
            }

            StopLoop();
        }
    }
}
