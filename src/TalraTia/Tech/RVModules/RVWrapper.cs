/*
 * Singleton that hosts the rewarded-video canvas and shows one module at a time, found by index,
 * GameObject name or reference. While a module is shown, the objectToToggle list is deactivated;
 * Hide restores it, deactivates the module and calls its OnHide. Static delegates announce each
 * start attempt and each end, and two helpers play currency animations.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using UnityEngine;
using TalraTia.Tech.Items;
using TalraTia.Tool.DalmevanTuneHelper;

namespace TalraTia.Tech.RVModules
{
    public class RVWrapper : MetaScopeSingletonMB<RVWrapper>
    {
        public GameObject canvas;
        public List<GameObject> objectToToggle = new List<GameObject>();
        public override bool VisibilityState => canvas.activeSelf;
        /// <summary>
        /// Valid only after a Show has set rvModuleAuthorized.
        /// </summary>
        public override string ModuleName => rvModuleAuthorized.GetType().Name;
        public List<RVModule> rvModules = new List<RVModule>();
        public RVModule rvModuleAuthorized;

        public RectTransform CoinParent;
        public RectTransform CoinDestination;

        /// <summary>
        /// Receives false and a reason when no module is found, otherwise true and the module name.
        /// </summary>
        public static StartRVModule OnStartRVModule;
        public delegate void StartRVModule (bool _success, string _message = "");

        public static EndRVModule OnEndRVModule;
        public delegate void EndRVModule(string _message = "");

        /// <summary>
        /// Passed in place of the compiler-filled caller path for calls from in-game buttons.
        /// </summary>
        const string inGameButtonCallerFilePath = "In Game Button";

        void Start()
        {
            HideRvModules();
        }

        public void ShowFromIGButton(int _index)
        {
            Show(_index, inGameButtonCallerFilePath);
        }

        public void ShowFromIGButton(string _name)
        {
            Show(_name, inGameButtonCallerFilePath);

        }
        public void Show(string _name, [System.Runtime.CompilerServices.CallerFilePath] string callerFilePath = "")
        {
            if (rvModules == null)
            {
                OnStartRVModule?.Invoke(false, "No RVModules in the RVWrapper list");
                return;
            }

            for (int i = 0; i < rvModules.Count; i++)
            {
                // Matches GameObject names, and the first match wins.
                if (rvModules[i].name == _name)
                {
                    Show(rvModules[i], callerFilePath);
                    return;
                }
            }
            OnStartRVModule?.Invoke(false, "No RVModules find with the name " + _name);
        }

        public void Show(int _index, [System.Runtime.CompilerServices.CallerFilePath] string callerFilePath = "")
        {
            if (rvModules == null || _index >= rvModules.Count)
            {
                OnStartRVModule?.Invoke(false, "No RVModules in the RVWrapper list");
                return;
            }

            Show(rvModules[_index], callerFilePath);
        }

        public void Show(RVModule _rvModule, [System.Runtime.CompilerServices.CallerFilePath] string callerFilePath = "")
        {
            foreach (GameObject objToToggle in objectToToggle)
            {
                objToToggle.SetActive(false);
            }

            // Every module is deactivated first so that only the chosen one ends up active; its
            // OnShow bumps its show counter and sets Idle.
            HideRvModules();
            canvas.SetActive(true);
            rvModuleAuthorized = _rvModule;
            _rvModule.gameObject.SetActive(true);
            _rvModule.OnShow();
            OnStartRVModule?.Invoke(true, rvModuleAuthorized.name);
            OnShow(callerFilePath);
        }

        void HideRvModules()
        {
            for (int i = 0; i < rvModules.Count; i++)
            {
                rvModules[i].gameObject.SetActive(false);
            }
        }

        public void Hide()
        {
            foreach (GameObject objToToggle in objectToToggle)
            {
                objToToggle.SetActive(true);
            }

            // Resets the ad placement name before hiding.
            GameManager.instance.AdName = "choose_level";
            HideRvModules();
            canvas.SetActive(false);
            // Relies on a prior Show having set rvModuleAuthorized.
            rvModuleAuthorized.gameObject.SetActive(false);
            rvModuleAuthorized.OnHide();
            OnEndRVModule?.Invoke(rvModuleAuthorized.name);
            OnHide();
        }

        public void ShowAd()
        {
            // Shows an interstitial under the same placement name that Hide sets.
            DalmevanSauce.ShowInterstitial(null, false, "choose_level");
        }

        public void ExternalCurrencyAnimation(Currency currency, int quantity)
        {
            // Uses the first module's animation data and endpoints, so at least one module must be
            // listed.
            RVModule rvModule = rvModules[0];

            ItemParticlesAnimator.Instance.NewGenericRewardAnimation(currency, rvModule.itemAnimation, quantity, rvModule.AnimationSource, rvModule.AnimationDestination.position);
        }

        public void InternalCurrencyAnimation(int quantity)
        {

            // RVModule calls this for every non-skin reward amount.
            TalroDor.Internal.UI.RewardManager.SpawnUICoins(CoinParent, CoinDestination, CoinDestination, null, true, false, quantity);
        }
    }

}
