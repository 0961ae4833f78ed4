/*
 * Holds settings and event assets assigned in the Inspector, copies them into an IGameManager, and
 * forwards UI callbacks such as button clicks to that manager. DOAwake must run first, because it
 * stores the manager and pushes every reference across, and the forwarding methods use iGM without
 * a null check. The "DO IT" context menu repeats the copy by hand. ExecuteInEditMode lets the
 * component run in the editor too.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace TalroDor.Internal
{
    [ExecuteInEditMode]
    public class GameManagerEventHandler : MonoBehaviour
    {
        /// <summary>
        /// Only serialized here; nothing in this class reads it.
        /// </summary>
        [SerializeField] bool HideProperties = true;
        
        /// <summary>
        /// Set only by DOAwake, and every forwarding method depends on it.
        /// </summary>
        IGameManager iGM;
    
        
        [SerializeField] TalroDor.Internal.Settings.UI.MenuManagerSettings menuManagerSettings;
        [SerializeField] TalroDor.Internal.Settings.IColorManager colorManager;
        
        /// <summary>
        /// This class does nothing with these references except copy them into the manager in DOiT.
        /// </summary>
        [SerializeField] private protected TalroDor.Internal.Settings.CurrentLevel _currentLevel;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEvent soUpdateEvent;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEvent soFixedUpdateEvent;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEvent onGameManagerStarted;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEvent onMainSceneWillBeReload;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEventBool gameHasStartedEvent;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEventIntBoolInt levelCompletedEvent;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEventString gameOverWhyEvent;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEvent incrementProgression;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEventFloat incrementProgressionFloat;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEventBool incrementProgressionBool;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEventFloat forceProgression;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEventInt forceProgressionInt;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEventFloat decrementProgression;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEventInt decrementProgressionInt;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEventIntInt initMenuManager;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEvent addFeverAmount;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEventInt addPoint;
        [SerializeField] private protected TalroDor.Internal.SOEvent.AAGameEvent onFeverDone;
        [SerializeField] private protected GlobalBool gameHasStarted;


        /// <summary>
        /// Stores the given manager and immediately copies all references into it. Calling it again
        /// with another manager rewires that one instead.
        /// </summary>
        public void DOAwake(IGameManager _iGameManager)
        {
            print("GameManagerEventHandler DO AWAKE");

            iGM = _iGameManager;
            DOiT();
        }

        [ContextMenu("DO IT")]
        void DOiT()
        {
            // Before DOAwake has run, the context menu returns here instead of throwing.
            if (iGM == null) return;
            iGM.menuManagerSettings = menuManagerSettings;
            iGM.colorManager = colorManager;
            
            iGM._currentLevel = _currentLevel;
            iGM.soUpdateEvent = soUpdateEvent;
            iGM.soFixedUpdateEvent = soFixedUpdateEvent;
            iGM.onGameManagerStarted = onGameManagerStarted;
            iGM.onMainSceneWillBeReload = onMainSceneWillBeReload;
            iGM.gameHasStartedEvent = gameHasStartedEvent;
            iGM.levelCompletedEvent = levelCompletedEvent;
            iGM.gameOverWhyEvent = gameOverWhyEvent;
            iGM.incrementProgression = incrementProgression;
            iGM.incrementProgressionFloat = incrementProgressionFloat;
            iGM.incrementProgressionBool = incrementProgressionBool;
            iGM.forceProgression = forceProgression;
            iGM.forceProgressionInt = forceProgressionInt;
            iGM.decrementProgression = decrementProgression;
            iGM.decrementProgressionInt = decrementProgressionInt;
            iGM.initMenuManager = initMenuManager;
            iGM.addFeverAmount = addFeverAmount;
            iGM.addPoint = addPoint;
            iGM.onFeverDone = onFeverDone;
            // Unlike the other references, the global bool is handed over through a setter method
            // rather than assigned to a member.
            iGM.SetGameHasStartedGB(gameHasStarted);
        }


        /// <summary>
        /// If called before DOAwake, this method and the forwarders below throw a
        /// NullReferenceException, because iGM is still unset.
        /// </summary>
        public void ProgressionCompleted()
        {
            iGM.OnUiProgessionCompletedEventCallback();
        }

        public void OnClickedStartButton()
        {
            iGM.OnClickedButtonStart();
        }

        public void OnClickedNextLevelButton()
        {
            // The next-level button maps to ReloadLevel on the manager.
            iGM.ReloadLevel();
        }

        public void OnFeverStart()
        {
            iGM.OnFeverTriggered();
        }

        /// <summary>
        /// Accepts the flag but does nothing with it.
        /// </summary>
        public void GameHasStarted(bool b)
        {
           
        }
    }
}
