/*
 * Chooses the progression bar style and holds the matching settings assets, plus colours for the
 * loading page, level and score text and bonus-level banner. The IS_ flags compare the chosen
 * style, and INIT registers the instance.
 */
using TalroDor.Internal.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "_____________MenuManagerSettings", menuName = "AA/MenuManagerSettings")]
    public class MenuManagerSettings : SOSingleton<MenuManagerSettings>
    {
        public PROGRESSION_BAR_TYPE PROGRESSION_BAR_TYPE;

        
        /// <summary>
        /// Loads the flag asset from Resources on every read. If nothing exists at that path,
        /// Resources.Load returns null and reading value throws.
        /// </summary>
        private bool _displayTextLevel => Resources.Load<GlobalBool>("MenuManager/Global Varialbles/Display Text Level").value;
        public bool _displayTextScore => Resources.Load<GlobalBool>("MenuManager/Global Varialbles/Display Text Score").value;
        
        /// <summary>
        /// Exactly one of these three flags is true when the style is one of those three values.
        /// </summary>
        public bool IS_BAR => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR;
        public bool IS_BAR_ICON => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR_ICON;
        public bool IS_GRID => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.GRIDS;
        
        public ProgressBarSettings progressBarSettings;
        public ProgressBarGridSettings progressBarGridSettings;
        public ProgressBarIconSettings progressBarIconSettings;
        public GridBonusSettings gridBonusSettings;

        /// <summary>
        /// Each flag tests the chosen bar style so that only the settings for that style are
        /// relevant.
        /// </summary>
        private bool _showProgressBarSettings => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR;
        private bool _showProgressBarGridSettings => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.GRIDS;
        private bool _showProgressBarIconSettings => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR_ICON;
        private bool _showGridBonusSettings => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR_ICON;

        public Color loadingPageBackgroundColor = Color.blue;

        public bool showProgressionWhenGameHasStarted = true;
        public Color textLevelColor = Color.white;
        public Color textScoreColor = Color.white;
        public Color bonusLevelBandeauColor = Color.magenta;
        public Color bonusLevelProgressionBackColor = Color.blue;
        public Color bonusLevelProgressionFillColor = Color.magenta;

        public ITextScoreInGame textScoreInGameUiPrefab;

        public override void INIT()
        {
            _instance = this;
        }
    }
    
}
