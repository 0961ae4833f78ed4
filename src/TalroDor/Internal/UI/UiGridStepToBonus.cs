/*
 * Shows a bonus track of cells whose state comes from the current level. Setup writes the level
 * label and stores the step within the current cycle in the shared currentStep. It then marks the
 * cells before that step as validated and the one at it as current, and styles the last cell as
 * the bonus. Awake destroys the object when the settings turn the bonus off and otherwise builds
 * the display once. OnGameManagerStarted shows the bar and rebuilds it, and OnGameHasStarted hides
 * it when play begins.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using TalroDor.Internal.Localization;
using UnityEngine.UI;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal.UI
{
    public class UiGridStepToBonus : AAMonoBehaviour
    {
        [SerializeField] Transform containerBar;
        public GlobalInt totalSteps;
        public GlobalInt currentStep;
        public TextMeshProUGUI textCurrentLevel;
        public List<UIGridStepToBonusElement> list;

        /// <summary>
        /// Cell count cached in Awake; Setup refreshes it from list only outside play mode.
        /// </summary>
        int count;

        GridBonusSettings settings
        {
            get
            {
                return SOSingleton<GridBonusSettings>.instance;
            }
        }

        private void Awake()
        {
            if (!settings.showGridBonus)
            {
                Destroy(gameObject);
                return;
            }

            count = list.Count;
            // Init ignores its arguments, so the level passed here has no effect; Setup reads the
            // level itself.
            Init(SOSingleton<Settings.CurrentLevel>.instance.currentLevel-1, 0);
        }

        public void OnGameManagerStarted()
        {
            containerBar.gameObject.SetActive(true);
            containerBar.localScale = Vector3.one;
            Setup();
        }

        public void Setup()
        {
            var currentLevel = SOSingleton<Settings.CurrentLevel>.instance.currentLevel;
            // The translated word is upper-cased and the level number fills the {0} placeholder,
            // e.g. the word followed by 7.
            textCurrentLevel.SetText($"{AALocalizationManager.Translate("LEVEL").ToUpper()} {{0}}", (int)(currentLevel));

            // Maps the level onto a 1-based position in a repeating cycle: with totalSteps 5,
            // level 7 gives (6 % 5) + 1 = 2 and level 5 gives 5.
            currentStep.value = ((currentLevel - 1) % totalSteps.value) + 1;

            int currentStepRef = currentStep.value;

            if (!Application.isPlaying)
            {
                count = list.Count;
            }

            for (int i = 0; i < count; i++)
            {
                UIGridStepToBonusElement ele = SUtil.Get(list, i);

                ele.iconCurrentPosition.gameObject.SetActive(false);
                ele.iconValidatedLevel.gameObject.SetActive(false);
                ele.textBonus.gameObject.SetActive(false);
                ele.imageIconBonus.gameObject.SetActive(false);

                // Every cell but the last uses the inner color and hides the bonus icon and text;
                // the last cell takes colorLastIcon and shows them.
                if (i < count - 1)
                {
                    ele.outline.color = settings.colorOutlines;
                    ele.inner.color = settings.colorInner;
                    ele.outline.color = settings.colorOutlines;
                    ele.imageIconBonus.gameObject.SetActive(false);
                    ele.textBonus.gameObject.SetActive(false);
                }
                else
                {
                    ele.outline.color = settings.colorOutlines;
                    ele.inner.color = settings.colorLastIcon;
                    ele.outline.color = settings.colorOutlines;
                    ele.imageIconBonus.gameObject.SetActive(true);
                    ele.textBonus.gameObject.SetActive(true);
                }

                ele.transform.localScale = 0.9f * Vector3.one;

                // currentStepRef drops by one per cell, so cells with an index below currentStep -
                // 1 are validated, the cell at currentStep - 1 is the enlarged current one, and
                // later cells stay plain at 0.9. For step 2, cell 0 is validated and cell 1 is
                // current.
                if (currentStepRef - 1 > 0)
                {
                    ele.iconValidatedLevel.gameObject.SetActive(true);
                }
                else if (currentStepRef - 1 == 0)
                {
                    ele.iconCurrentPosition.gameObject.SetActive(true);
                    ele.transform.localScale = 1.3f * Vector3.one;
                }

                currentStepRef--;
            }

        }


        public void OnGameHasStarted(bool gameHasStarted)
        {
            if (gameHasStarted)
            {
                containerBar.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// The arguments are ignored; this only rebuilds the display through Setup.
        /// </summary>
        public void Init(int currentLevel, int steps = 0)
        {
            Setup();
        }

        public void OnLevelCompleted(int level, bool success, int score)
        {
        }
    }
}
