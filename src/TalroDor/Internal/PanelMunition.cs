/*
 * Shows the remaining munition as a row of pooled UI icons and uses them up one at a time. Awake
 * destroys the panel when the settings turn it off; otherwise it tops the pool up to
 * settings.poolCount and hides everything. Init then activates the first count pooled items, and
 * DOUseOneMunition hides them from the front, raising panelMunitionEmptyEvent when the last one
 * goes. resetDone stops Reset from running twice in a row; Init clears it after resetting. Game
 * start fades the panel in and pops the icons in one by one, and level completion fades it out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal
{
    public class MunitionItem : MonoBehaviour
    {
        public Image image;
    }

    public class PanelMunition : MonoBehaviour
    {
        public PanelMunitionSettings settings;
        [SerializeField] List<MunitionItem> listMunitionPooled;
        [SerializeField] List<MunitionItem> listMunitionCurrent;
        public AAGameEvent panelMunitionEmptyEvent;
        [SerializeField] CanvasGroup canvasGroup;
        
        bool resetDone;
        void Awake()
        {
            if (!settings.usePanelMunition)
            {
                Destroy(gameObject);
                return;
            }
            // If the serialized pool already holds poolCount items or more, missingCount is zero
            // or negative and the loop adds nothing.
            int missingCount = settings.poolCount - listMunitionPooled.Count;
            for (int i = 0; i < missingCount; i++)
            {
                // New icons are parented under this panel with worldPositionStays false, so they
                // take their local layout inside it.
                listMunitionPooled.Add(Instantiate(settings.itemPrefab, GetComponent<RectTransform>(), false));
            }
            foreach (var item in listMunitionPooled)
            {
                item.gameObject.SetActive(false);
            }
            canvasGroup.alpha = 0f;
        }

        public void Init(int count)
        {
            Reset();
            resetDone = false;
            listMunitionCurrent = new List<MunitionItem>();
            // Count must not exceed the pool size; for example, 6 with a pool of 5 makes the
            // indexer below throw.
            listMunitionCurrent.Capacity = count;
            
            for (int i = 0; i < count; i++)
            {
                listMunitionCurrent.Add(listMunitionPooled[i]);
                listMunitionPooled[i].gameObject.SetActive(true);
            }
            // After sorting, index 0 is the icon earliest in the hierarchy, so DOUseOneMunition
            // removes icons in hierarchy order.
            listMunitionCurrent.Sort((p, q) => p.transform.GetSiblingIndex().CompareTo(q.transform.GetSiblingIndex()));
        }
        public void Reset()
        {
            if (resetDone)
            {
                return;
            }
            resetDone = true;
            foreach (var item in listMunitionPooled)
            {
                item.gameObject.SetActive(false);
            }
            listMunitionCurrent = new List<MunitionItem>();
        }

        public bool canUseMunition
        {
            get => listMunitionCurrent.Count > 0;
        }
        public void DOUseOneMunition()
        {
            if (!canUseMunition)
            {
                return;
            }
            listMunitionCurrent[0].gameObject.SetActive(false);
            listMunitionCurrent.RemoveAt(0);
            if(!canUseMunition)
            {
                panelMunitionEmptyEvent.Raise();
            }
            
        }

        public void OnLevelCompleted(int level, bool success, int score)
        {
            canvasGroup.DOKill();
            canvasGroup.DOFade(0f, 0.5f);
        }

        public void OnGameStarted(bool isStarted)
        {
            if (isStarted)
            {
                canvasGroup.DOKill();
                canvasGroup.alpha = 0f;
                canvasGroup.DOFade(1f, 0.5f);

                // Each icon is set to scale zero, then grows to full size 0.1 s after the previous
                // one; three icons start at 0, 0.1 and 0.2 s.
                for (int i = 0; i < listMunitionCurrent.Count; i++)
                {
                    
                    SUtil.SetScale(listMunitionCurrent[i].transform, 0f);
                    listMunitionCurrent[i].transform.DOScale(1f, 0.25f).SetDelay(0.1f * i);
                }
            }
        }
        public void OnGameManagerStarted()
        {
            
        }

        public void OnGridStepCompleted(bool isPerfect)
        {
            print("TODO");
        }

        public void OnMainSceneWillBeReloaded()
        {
            Reset();
        }
    }
}
