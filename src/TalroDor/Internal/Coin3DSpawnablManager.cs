/*
 * Activates one coin spawnable per level and tells it to spawn all its coins. Level 1 uses
 * level1Only when it is assigned; other levels use the list entry SUtil.Get returns for the level.
 * Every list entry is hidden first, both in Awake and on each DOSPAWN call.
 */
using System.Collections.Generic;
using UnityEngine;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal
{
    public class Coin3DSpawnablManager : AAMonoBehaviour
    {
        [SerializeField] List<Coin3DSpawnable> list;
        [SerializeField] Coin3DSpawnable level1Only;
        void Awake()
        {
            foreach (var item in list)
            {
                item.gameObject.SetActive(false);
            }
        }
        public void DOSPAWN(int currentLevel)
        {

            foreach (var item in list)
            {
                item.gameObject.SetActive(false);
            }
            // Unity's object check skips the level-1 case when level1Only is unassigned or
            // destroyed, so level 1 then goes through SUtil.Get like any other level.
            if (level1Only)
            {
                if(currentLevel == 1)
                {
                    level1Only.gameObject.SetActive(true);
                    level1Only.SpawnAll();
                    return;
                }
                else
                {
                    level1Only.gameObject.SetActive(false);
                }
            }
            var spawnable = SUtil.Get(list, currentLevel);
            spawnable.gameObject.SetActive(true);
            spawnable.SpawnAll();
        }
    }
}
