/*
 * Singleton that uses DOTween to fly pooled currency icons from an origin to a destination, with
 * an optional "+ qty" label. AnimateCurrency takes icons and a label from the ready pools or
 * instantiates new ones. AnimateSingleCurrency then builds one sequence: the icons scatter, fly to
 * the destination one after another and call the tick callback as each lands, and a final callback
 * returns everything to the pools. Clear, which also runs on disable, completes the running
 * sequences and reclaims the moving items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using TalraTia.Tech;
using Random = UnityEngine.Random;
using TMPro;

public class OldGenericRewardAnimator : SingletonMB<OldGenericRewardAnimator>
{
    [Serializable]
    public class EditorReferences
    {
        public ImageAnimationItem BaseItem;
        public TextAnimatedItem BaseText;
        public RectTransform DefaultLayer;
        /// <summary>
        /// Radius of the random scatter around each icon's start position.
        /// </summary>
        public float CircleSize = 100;
    }

    [SerializeField]
    public EditorReferences references = new EditorReferences();

    /// <summary>
    /// The ready queues hold idle items for reuse, and the moving lists hold items in flight so
    /// that Clear can reclaim them.
    /// </summary>
    private Queue<ImageAnimationItem> _readyItems = new Queue<ImageAnimationItem>();
    private List<ImageAnimationItem> _movingItems = new List<ImageAnimationItem>();

    private Queue<TextAnimatedItem> _readyTexts = new Queue<TextAnimatedItem>();
    private List<TextAnimatedItem> _movingTexts = new List<TextAnimatedItem>();
    List<Sequence> _playingSequences = new List<Sequence>();

    public void OnDisable()
    {
        Clear();
    }

    public void Clear()
    {
        foreach (Sequence seq in _playingSequences)
        {
            if(seq != null && seq.IsPlaying())
            { 
                // Completing a sequence jumps it to its end state.
                seq.Complete();
            }
        }
        _playingSequences.Clear();
        foreach (ImageAnimationItem item in _movingItems)
        {
            // Restores the scale, drops the sprite and hides each item before it goes back to the
            // pool.
            item.Tr.localScale = Vector3.one;
            item.Img.sprite = null;
            item.gameObject.SetActive(false);
            _readyItems.Enqueue(item);
        }

        _movingItems.Clear();

        foreach (TextAnimatedItem item in _movingTexts)
        {
            item.transform.localScale = Vector3.one;
            item.gameObject.SetActive(false);
            _readyTexts.Enqueue(item);
        }

        _movingTexts.Clear();
    }

    private void AnimateSingleCurrency(TextAnimatedItem text, List<ImageAnimationItem> currencyIcons, RectTransform destination, Action displayUpdateFunction, Action finalCallback, float delay = 0)
    {
        Sequence sequence = DOTween.Sequence();
        _playingSequences.Add(sequence);
        // The label appears half a second after the delay.
        sequence.InsertCallback(delay + 0.5f, () =>
        {
            if (text != null)
            {

                text.gameObject.SetActive(true);

            }
        });

        // With no icons, a one-second interval gives the sequence enough length that the final
        // callback runs after the label has shown.
        if (currencyIcons.Count == 0)
            sequence.AppendInterval(1);

        for (int i = 0; i < currencyIcons.Count; i++)
        {
            RectTransform iconsToMove = currencyIcons[i].Tr;
            iconsToMove.gameObject.SetActive(true);
            // Random offset inside a circle of CircleSize radius, reached in 0.3 s.
            Vector2 randomPos = Random.insideUnitCircle * references.CircleSize;
            sequence.Insert(delay, iconsToMove.DOAnchorPos(iconsToMove.anchoredPosition + randomPos, 0.3f).SetEase(Ease.OutQuad));

            // Staggers the flight starts: for i = 1, 2 and 3, melt is 0.1, 0.195 and 0.285. The
            // terms reach zero at j = 20, so the stagger stops growing at 1.05 s.
            float melt = 0;
            for (int j = 0; j < i; j++)
            {
                melt += Mathf.Max(0, 0.1f - (j * 0.005f));
            }

            // Flight time drops 0.02 s per icon from 0.7 s to a floor of 0.1 s (icon 10 takes 0.5
            // s; the floor is reached at icon 30).
            float delta = Mathf.Max(0.1f, 0.7f - 0.02f * i);
            // The tick fires at the moment this icon lands.
            sequence.InsertCallback(delay + 0.3f + melt + delta, () =>
            {
                if (displayUpdateFunction != null)
                    displayUpdateFunction();
            });
            sequence.Insert(delay + 0.3f + melt, iconsToMove.DOMove(destination.position, delta).SetEase(Ease.OutQuad).OnComplete(() => iconsToMove.gameObject.SetActive(false)));
        }

        // Appended after all the inserted tweens, so it runs once every icon has landed; it
        // returns the icons and the label to the pools under the default layer.
        sequence.AppendCallback(() =>
        {
            _playingSequences.Remove(sequence);
            foreach (ImageAnimationItem item in currencyIcons)
            {
                _readyItems.Enqueue(item);
                _movingItems.Remove(item);
                item.Tr.SetParent(references.DefaultLayer, false);
                item.gameObject.SetActive(false);
            }
            if (text != null)
            {
                _readyTexts.Enqueue(text);
                _movingTexts.Remove(text);
                text.Tr.SetParent(references.DefaultLayer, false);
                text.gameObject.SetActive(false);
            }
            if (finalCallback != null)
                finalCallback();
        });
    }

    /// <summary>
    /// qty appears only in the label text, and steps is the number of icons; if either is zero,
    /// nothing runs, not even finalCallback.
    /// </summary>
    public void AnimateCurrency(int qty, int steps, RectTransform origin, RectTransform destination, Sprite icon, Vector2 size, bool useText, bool useCurrency, Action tickCallback, Action finalCallback, float delay, Transform parent)
    {
        if (qty == 0 || steps == 0)
            return;

        List<ImageAnimationItem> items = new List<ImageAnimationItem>();
        if (useCurrency)
        {
            for (int i = 0; i < steps; i++)
            {
                ImageAnimationItem item;
                if (_readyItems.Count != 0)
                {
                    item = _readyItems.Dequeue();
                }
                else
                {
                    // When the pool is empty, a new item is instantiated.
                    item = Instantiate(references.BaseItem);
                    item.transform.localScale = Vector3.one;
                }

                items.Add(item);
                _movingItems.Add(item);

                (item.Img.transform as RectTransform).sizeDelta = size;

                // Placing the icon at zero under origin puts it on the origin's spot; the reparent
                // that follows keeps that world position.
                item.Tr.SetParent(origin, false);
                item.Tr.localPosition = Vector3.zero;

                if(parent == null)
                    item.Tr.SetParent(FindRootCanvasTransform(origin), true);
                else
                {
                    item.Tr.SetParent(parent);
                }
                item.Img.sprite = icon;
            }
        }

        TextAnimatedItem animatedItem = null;
        if (useText)
        {
            if (_readyTexts.Count != 0)
            {
                animatedItem = _readyTexts.Dequeue();
            }
            else
            {
                animatedItem = Instantiate(references.BaseText);
                animatedItem.Tr.localScale = Vector3.one;
            }

            animatedItem.Tr.SetParent(origin, false);
            // The label sits 100 units above the origin and stays hidden until the sequence shows
            // it.
            animatedItem.Tr.localPosition = Vector3.zero + (Vector3.up * 100);
            animatedItem.Text.text = "+ " + qty;
            animatedItem.gameObject.SetActive(false);
            _movingTexts.Add(animatedItem);
        }

        AnimateSingleCurrency(animatedItem, items, destination, tickCallback, finalCallback, delay);
    }


    /// <summary>
    /// Returns the root canvas above t, or t itself when no canvas is found.
    /// </summary>
    Transform FindRootCanvasTransform(Transform t)
    {
        Transform tr = t;

        var canvas = t.GetComponentInParent<Canvas>();
        if (canvas != null)
        {
            canvas = canvas.rootCanvas;
            tr = canvas.transform;
        }

        return tr;
    }
}
