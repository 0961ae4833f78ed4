/*
 * ScriptableObject singleton around a GlobalPlayerPrefsInt that holds the player's level, with
 * reads clamped to at least 1.
 */
using System;
using UnityEngine;

namespace TalroDor.Internal.Settings
{
    [Serializable]
    public class CurrentLevel : SOSingleton<CurrentLevel>
    {
        [SerializeField]
        GlobalPlayerPrefsInt m_currentLevel;

        int temp = 1;

        public override void INIT()
        {
            _instance = this;
        }

        public void DOReset()
        {
            m_currentLevel.SetDefaultValue(1);
            m_currentLevel.value = 1;
            PlayerPrefs.Save();
        }

        public int currentLevel
        {
            get
            {
                temp = m_currentLevel.value;
                // A stored value below 1 is repaired to 1, written back and saved, e.g. a stored
                // -3 reads as 1.
                if (temp < 1)
                {
                    temp = 1;
                    m_currentLevel.value = temp;
                    PlayerPrefs.Save();
                }
                return temp;
            }

            set
            {
                // Writes only on change and neither clamps nor saves; a 0 written here reads back
                // as 1.
                if (value != m_currentLevel.value)
                {
                    m_currentLevel.value = value;
                }
            }
        }
    }
}
