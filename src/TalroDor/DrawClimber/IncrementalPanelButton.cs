/*
 * Represents one upgrade button: it forwards clicks to a listener, enables itself unless it is the
 * selected button or marked as coming soon, and writes the value for its config's level into the
 * config's shared float.
 */
using System;
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.Money;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Text = UnityEngine.UI.Text;

namespace TalroDor.DrawClimber
{
    public class IncrementalPanelButton : MonoBehaviour
    {
        public Action<IncrementalPanelButton> OnButtonClickedEvent;
        public IncrementalPanelConfig Config;
        public Button Button;
        public Image BG;
        public Image BGOutline;
        
        [SerializeField] private IncrementalPanelButton upgradableIfUnlocked;
        [SerializeField] private protected List<Image> imagesToGreyScaleIfSoon;
        

        public void Refresh(IncrementalPanelButton current)
        {
            // Disabled while it is the current button, and always while the config is
            // AVAILABLE_SOON.
            Button.interactable = current != this && !Config.AVAILABLE_SOON;
        }
        
        public bool ShouldShowTutorial(double currentMoney)
        {
            // True only when the current level's price is affordable, no upgrade has been bought
            // before, and any prerequisite button has reached level 1 or more.
            return currentMoney >= Config.GetPrice(Config.Level) && !Config.alreadyUpdatedOneTime
            && (upgradableIfUnlocked == null || upgradableIfUnlocked.Config.Level > 0);
        }

        public virtual void UpdateDatas()
        {
            Config.VALUE_TO_USE.value = Config.GetValuePourcentForLevel(Config.Level);
        }
        
        public void OnButtonClicked()
        {
            OnButtonClickedEvent?.Invoke(this);
        }
    }
}
