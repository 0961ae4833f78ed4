/*
 * Declares a serializable pair of an item type and the first level it appears in, plus a
 * ScriptableObject singleton whose only code registers the asset as its instance.
 */
using System;
using UnityEngine;
using TalroDor.DrawClimber;

namespace TalroDor.Internal.Settings
{
    [Serializable]
    public class ItemLevelNum
    {
        [SerializeField]
        public ITEM_TYPE type;
        [SerializeField]
        public int levelFirstTime;

        public ItemLevelNum(ITEM_TYPE type, int levelFirstTime)
        {
            this.type = type;
            this.levelFirstTime = levelFirstTime;
        }
    }

    public class ItemsByLevlelsNumHelper : SOSingleton<ItemsByLevlelsNumHelper>
    {
        public override void INIT()
        {
            _instance = this;
        }
    }
}
