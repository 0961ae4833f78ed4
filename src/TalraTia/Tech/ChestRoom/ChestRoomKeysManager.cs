/*
 * Tracks key collection across levels and saves it in PlayerPrefs. Awake loads the last level on
 * which a key was collected and the key total. ComputeKeyCollected updates and saves both, then
 * notifies listeners. TryOpenChestRoom, with enough keys, spends them in KeysManager too, clears the
 * total and shows the chest room. HasEnoughKey and ComputeKeyCollected read the saved total, which
 * KeysManager spends too. ShouldSpawnKey
 * and HasEnoughKey return false unless the meta or shop test flag is on.
 */
using System;
using UnityEngine;
using TalraTia.Tech.RVModules;

namespace TalraTia.Tech.ChestRoom
{
    public class ChestRoomKeysManager : SingletonMB<ChestRoomKeysManager>
    {
        public int KeysNeededToOpen = 3;
        public const string LAST_COLLECTED_KEY_LEVEL = "Dalmevan_Last_Collected_Key_Level";
        public const string TOTAL_COLLECTED_KEY = "Dalmevan_Total_Collected_Key";

        [SerializeField] private TalroDor.Internal.Settings.CurrentLevel currentLevel;

        private int _lastCollectedKey;
        private int _keysCount;

        /// <summary>
        /// Example: with the flag on, level 10 waits 3 levels and level 40 waits 5; with it off,
        /// the wait is always 2.
        /// </summary>
        public int LevelsToWait =>
            TalroDor.DrawClimber.ABTestHandler.instance.KEY_CHESTTOOM_FREQ
                ? currentLevel.currentLevel < 5 ? 2
                : currentLevel.currentLevel < 15 ? 3
                : currentLevel.currentLevel < 30 ? 4
                : 5
                : 2;

        public int CurrentKeys => _keysCount;
        public event Action OnKeyCollected;

        private void Awake()
        {
            _lastCollectedKey = PlayerPrefs.GetInt(LAST_COLLECTED_KEY_LEVEL, 0);
            _keysCount = PlayerPrefs.GetInt(TOTAL_COLLECTED_KEY, 0);
        }

        public bool ShouldSpawnKey(int currentLevel)
        {
            if (!TalroDor.DrawClimber.ABTestHandler.instance.testingMeta &&
                !TalroDor.DrawClimber.ABTestHandler.instance.testingShop)
                return false;

            // Example: last key at level 4 with a wait of 3 means a key spawns from level 7 on.
            return currentLevel >= _lastCollectedKey + LevelsToWait;
        }

        public bool HasEnoughKey()
        {
            if (!TalroDor.DrawClimber.ABTestHandler.instance.testingMeta &&
                !TalroDor.DrawClimber.ABTestHandler.instance.testingShop)
                return false;
            
            // The root chest room's KeysManager may have spent the shared saved total.
            _keysCount = PlayerPrefs.GetInt(TOTAL_COLLECTED_KEY, 0);
            return _keysCount >= KeysNeededToOpen;
        }

        public void ComputeKeyCollected(int currentLevel)
        {
            _lastCollectedKey = currentLevel;
            PlayerPrefs.SetInt(LAST_COLLECTED_KEY_LEVEL, currentLevel);
            _keysCount = PlayerPrefs.GetInt(TOTAL_COLLECTED_KEY, 0) + 1;
            PlayerPrefs.SetInt(TOTAL_COLLECTED_KEY, _keysCount);

            OnKeyCollected?.Invoke();
        }

        public bool TryOpenChestRoom()
        {
            // With enough keys, resets the saved total and the count to zero and shows the room.
            if (!HasEnoughKey()) return false;
            KeysManager.Instance.UseKeys(_keysCount);
            PlayerPrefs.SetInt(TOTAL_COLLECTED_KEY, 0);
            _keysCount = 0;
            SingletonMB<RVWrapper>.Instance.Show("ChestRoom");
            return true;
        }
    }
}
