/*
 * Decides whether the shop, free chest, ButtonWOF and quests buttons are shown, based on the
 * current level and ABTestHandler flags. Awake listens for active-scene changes through the first
 * handler, which hides all four buttons while the level is 1 or lower. Once a change arrives with
 * the level above 1, that handler unsubscribes itself and hands over to the second handler and to
 * sceneLoaded. From then on, every scene change or load runs OnGameManagerStarted.
 * OnGameStarted(true) hides everything again, and OnDestroy removes all three subscriptions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using DG.Tweening;

using TalraTia.Tool.Shop;

namespace TalroDor.DrawClimber
{
    public class DalmevanTuneButtonsVisibility : MonoBehaviour
    {
        [SerializeField] private CurrentLevel _currentLevel = null;
        
        [SerializeField] private ShopButton _shopButton = null;
        [SerializeField] private FreeChestButton _freeChestButton = null;
        [SerializeField] private ButtonWOF _buttonWOF = null;
        [SerializeField] private QuestsButton _questsButton = null;

        private void Awake()
        {
            // This subscription stays only until the first scene change that arrives with the
            // level above 1.
            SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged;
            // Unlike the handlers below, these calls have no null check, so both buttons must be
            // assigned.
            _shopButton.DOEnableCanvas();
            _questsButton.DOEnableCanvas();
        }

        private void OnDestroy()
        {
            // Removing a delegate that was never added is a no-op for C# events, so all three can
            // be removed whichever phase was reached.
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged2;
            SceneManager.sceneLoaded -= SceneManagerOnsceneLoaded;
        }

        private void SceneManagerOnactiveSceneChanged(Scene arg0, Scene arg1)
        {
            if(_shopButton)
            {
                _shopButton.DOEnableCanvas();
            }

            if (_questsButton)
            {
                _questsButton.DOEnableCanvas();
            }

            // For example, currentLevel 0 or 1 hides all four buttons. The handler stays
            // subscribed and checks again on the next change.
            if (_currentLevel.currentLevel <= 1)
            {
                if(_shopButton)
                {
                    _shopButton.HideButton();
                }

                if (_freeChestButton)
                {
                    _freeChestButton.HideButton();
                }

                if (_buttonWOF)
                {
                    _buttonWOF.HideButton();
                }

                if (_questsButton)
                {
                    _questsButton.HideButton();
                }
            }
            else
            {
                // Removing the second handler before adding it keeps it from being subscribed
                // twice.
                SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
                SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged2;
                // Applies the new visibility for this scene change at once instead of waiting for
                // the next event.
                SceneManagerOnactiveSceneChanged2(arg0, arg1);
                SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged2;
                // A load and an activation can each reapply visibility for the same scene. Running
                // it twice gives the same result.
                SceneManager.sceneLoaded        += SceneManagerOnsceneLoaded;
                gameObject.SetActive(true);
            }
        }
        

        private void SceneManagerOnsceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            OnGameManagerStarted();
        }

        private void SceneManagerOnactiveSceneChanged2(Scene arg0, Scene arg1)
        {
            OnGameManagerStarted();
        }

        public void OnGameManagerStarted()
        {
            gameObject.SetActive(true);
            if (_shopButton)
            {
                // Each button needs both its flag and level above 1. For example, testingShop true
                // at level 3 shows the shop, but the same flag at level 1 hides it.
                if(ABTestHandler.instance.testingShop && _currentLevel.currentLevel > 1)
                {
                    _shopButton.ShowButton();
                }
                else
                {
                    _shopButton.HideButton();
                }
            }
            if (_freeChestButton)
            {
                // The free chest and ButtonWOF share the testingMeta flag, so they always appear
                // or hide together.
                if (ABTestHandler.instance.testingMeta && _currentLevel.currentLevel > 1)
                {
                    _freeChestButton.ShowButton();
                }
                else
                {
                    _freeChestButton.HideButton();
                }
            }
            if (_buttonWOF)
            {
                if (ABTestHandler.instance.testingMeta && _currentLevel.currentLevel > 1)
                {
                    _buttonWOF.ShowButton();
                }
                else
                {
                    _buttonWOF.HideButton();
                }
            }

            if(_questsButton)
            {
                if(ABTestHandler.instance.QUESTS && _currentLevel.currentLevel > 1)
                {
                    _questsButton.ShowButton();
                }
                else
                {
                    _questsButton.HideButton();
                }
            }
            
            gameObject.SetActive(true);
            _shopButton.DOEnableCanvas();
            _questsButton.DOEnableCanvas();
        }

        public void OnGameStarted(bool isStarted)
        {
            // A false argument leaves the buttons as they are; they come back only through
            // OnGameManagerStarted.
            if (isStarted)
            {
                if (_shopButton)
                {
                    _shopButton.HideButton();
                }
                if (_freeChestButton)
                {
                    _freeChestButton.HideButton();
                }
                if (_buttonWOF)
                {
                    _buttonWOF.HideButton();
                }

                if(_questsButton)
                {
                    _questsButton.HideButton();
                }
            }
        }
    }
}
