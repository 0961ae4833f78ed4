/*
 * Stores per-level colour themes and pushes them onto shared materials. Each LevelColors entry
 * maps a key string to a colour, and dicoKeyMat maps the same keys to the materials that take that
 * colour. Refresh and OnKeyListChanged keep the keys, the themes and the material map in step.
 * SetColors picks a theme from the level number and either sets or tweens each material's colour.
 * The static instance that MyStructKEY reads exists only once INIT has run on the asset.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


namespace TalroDor.Internal.Settings
{
    [CreateAssetMenu(fileName = "_____________ColorManager", menuName = "AA/ColorManager")]
    public class IColorManager : SOSingleton<IColorManager>
    {
        /// <summary>
        /// Serializable holder for one material reference; the parameterless constructor leaves it
        /// empty, so an entry can exist before a material is chosen.
        /// </summary>
        [System.Serializable]
        public class AAMaterial
        {
            [SerializeField]
            public Material material;

            public AAMaterial()
            {
                this.material = null;
            }
            public AAMaterial(Material mat)
            {
                this.material = mat;
            }

            /// <summary>
            /// Gives the material's name, or an empty name instead of throwing when no material is
            /// assigned.
            /// </summary>
            public string name
            {
                get
                {
                    if (this.material != null)
                    {
                        return this.material.name;
                    }
                    else return "";
                }
            }
        }

        /// <summary>
        /// FilteredEnum offers the current key list as choices and reads it through the static
        /// instance, so INIT must have run first.
        /// </summary>
        public class MyStructKEY
        {
            public string key;

            public List<string> FilteredEnum
            {
                get { return IColorManager.instance.keys; }
            }
        }

        [SerializeField]
        private GlobalInt changeColorFrequency;

        /// <summary>
        /// Union of the keys across all themes, rebuilt by Refresh in first-seen order and hidden
        /// from the inspector.
        /// </summary>
        [HideInInspector]
        [SerializeField] private List<string> keys;

        /// <summary>
        /// One entry per theme; SetColors reads entry (level - 1) / FREQUENCY, so each theme covers
        /// FREQUENCY consecutive levels.
        /// </summary>
        public List<LevelColors> levelColors;

        [System.Serializable]
        public class StringColorDictionary : SerializableDictionary<string, Color>
        {
        }

        [System.Serializable]
        public class SerializableDictionary<TKey, TValue> : SerializableDictionaryBase<TKey, TValue, TValue>
        {
            public SerializableDictionary()
            {
            }
            public SerializableDictionary(System.Collections.Generic.IDictionary<TKey, TValue> dict) : base(dict) { }
            protected SerializableDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
            /// <summary>
            /// Values sit in the storage array exactly as given, so the stored type and the value
            /// type are the same.
            /// </summary>
            protected override TValue GetValue(TValue[] storage, int i)
            {
                return storage[i];
            }

            protected override void SetValue(TValue[] storage, int i, TValue value)
            {
                storage[i] = value;
            }
        }


        [System.Serializable]
        public class LevelColors
        {
            [Sirenix.Serialization.OdinSerialize] public StringColorDictionary stringColorDictionary;

            /// <summary>
            /// Starts every given key at opaque white.
            /// </summary>
            public LevelColors(List<string> keys)
            {
                if (stringColorDictionary == null)
                    stringColorDictionary = new StringColorDictionary();

                foreach (var item in keys)
                {
                    stringColorDictionary.Add(item, new Color(1, 1, 1, 1));
                }
            }

            public LevelColors(StringColorDictionary _stringColorDictionary)
            {
                if (stringColorDictionary == null)
                    stringColorDictionary = new StringColorDictionary();

                foreach (var item in _stringColorDictionary)
                {
                    stringColorDictionary.Add(item.Key, item.Value);
                }
            }
            /// <summary>
            /// Copies each key and colour from another theme; Color is a struct, so later edits to
            /// either theme leave the other unchanged.
            /// </summary>
            public LevelColors(LevelColors l)
            {
                if (stringColorDictionary == null)
                    stringColorDictionary = new StringColorDictionary();

                foreach (var item in l.stringColorDictionary)
                {
                    stringColorDictionary.Add(item.Key, item.Value);
                }
            }

        }

        /// <summary>
        /// Maps each key to the materials recoloured with that key's colour; Refresh and
        /// OnKeyListChanged add entries but never remove them.
        /// </summary>
        public Dictionary<string, List<AAMaterial>> dicoKeyMat;

        /// <summary>
        /// Must run before instance is read; until then instance is null.
        /// </summary>
        public override void INIT()
        {
            _instance = this;
        }

        private static Color GetButtonColor()
        {
            return Color.blue;
        }

        /// <summary>
        /// Divisor in SetColors; a value of 0 makes the integer division throw
        /// DivideByZeroException.
        /// </summary>
        private int FREQUENCY
        {
            get
            {
                return changeColorFrequency.value;
            }
        }

        private void Refresh()
        {
            // Rebuilt from scratch, so a key that no theme still holds drops out of the list.
            keys = new List<string>();
            foreach (LevelColors levelColors in this.levelColors)
            {
                foreach (KeyValuePair<string, Color> kvp in levelColors.stringColorDictionary)
                {
                    if (keys.Contains(kvp.Key) == false)
                    {
                        keys.Add(kvp.Key);
                    }
                }
            }
            // Creates the material map on first use and gives each new key an empty material list;
            // existing lists are kept.
            if (dicoKeyMat == null)
            {
                dicoKeyMat = new Dictionary<string, List<AAMaterial>>();
            }
            foreach (var item in keys)
            {
                if (!dicoKeyMat.ContainsKey(item))
                {
                    dicoKeyMat.Add(item, new List<AAMaterial>());
                }
            }
        }

        /// <summary>
        /// Works in the opposite direction from Refresh: each key in keys is added as opaque white
        /// to every theme that lacks it, so all themes end up with the same key set.
        /// </summary>
        private void OnKeyListChanged()
        {
            foreach (var item in keys)
            {
                foreach (LevelColors l in levelColors)
                {
                    StringColorDictionary d = l.stringColorDictionary;
                    if (!d.ContainsKey(item))
                    {
                        d.Add(item, new Color(1, 1, 1, 1));
                    }
                }
            }
            if (dicoKeyMat == null)
            {
                dicoKeyMat = new Dictionary<string, List<AAMaterial>>();
            }
            foreach (var item in keys)
            {
                if (!dicoKeyMat.ContainsKey(item))
                {
                    dicoKeyMat.Add(item, new List<AAMaterial>());
                }
            }
        }

        public virtual void OnBeginLevelColorList(int index)
        {

        }

        public virtual void OnEndLevelColorList(int index)
        {

        }


        public virtual void CreateNewEntryInDictionary()
        {
            Debug.Log("On Clicked + button - CreateNewEntryInDictionary");
            if (levelColors == null)
                levelColors = new List<LevelColors>();

            // A new theme copies the last one, so its colours start from the previous theme; the
            // first theme starts from keys instead, or from no keys when keys is null.
            if (levelColors.Count > 0)
                levelColors.Add(new LevelColors(levelColors[levelColors.Count - 1]));
            else
                levelColors.Add(new LevelColors(keys ?? new List<string>()));
        }

        /// <summary>
        /// Checks each step for null, so SetColors can skip a key the theme does not define instead
        /// of failing in GetColor.
        /// </summary>
        public virtual bool ContainsColor(int colorIndex, string valueName)
        {
            if (levelColors != null)
            {
                LevelColors levelColor = SUtil.Get(levelColors, colorIndex);
                if (levelColor != null)
                {
                    if (levelColor.stringColorDictionary != null)
                    {
                        if (levelColor.stringColorDictionary.ContainsKey(valueName))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Does no checks of its own; callers go through ContainsColor first, as SetColors does.
        /// </summary>
        public virtual Color GetColor(int colorIndex, string valueName)
        {
            return SUtil.Get(levelColors, colorIndex).stringColorDictionary[valueName];
        }
        public virtual List<AAMaterial> GetMat(string valueName)
        {
            return dicoKeyMat[valueName];
        }

        public virtual void SetColors(int currentLevel)
        {
            // Converts the one-based level to zero-based before dividing. With FREQUENCY 5, levels
            // 1 to 5 give index 0 and level 6 gives 5 / 5 = 1; level 0 gives -1 / 5, which C#
            // truncates to 0.
            currentLevel--;
            int colorIndex = (currentLevel) / FREQUENCY;

            if (dicoKeyMat == null)
            {
                return;
            }
            foreach (KeyValuePair<string, List<AAMaterial>> kvp in dicoKeyMat)
            {
                if (kvp.Value == null)
                    continue;
                foreach (var mat in kvp.Value)
                {
                    // Null entries are skipped. The key is checked for each material, so if a
                    // theme lacks a key, those materials keep their current colour.
                    if (mat == null || mat.material == null)
                        continue;
                    if (ContainsColor(colorIndex, kvp.Key) == false)
                        continue;
                    mat.material.color = GetColor(colorIndex, kvp.Key);
                }
            }
        }

        /// <summary>
        /// Chooses the theme the same way as SetColors(int), but tweens each material's colour with
        /// DOTween over duration seconds instead of setting it at once.
        /// </summary>
        public virtual void SetColors(int currentLevel, float duration)
        {
            currentLevel--;
            int colorIndex = (currentLevel) / FREQUENCY;

            if (dicoKeyMat == null)
            {
                return;
            }
            foreach (KeyValuePair<string, List<AAMaterial>> kvp in dicoKeyMat)
            {
                if (kvp.Value == null)
                    continue;
                foreach (var mat in kvp.Value)
                {
                    if (mat == null || mat.material == null)
                        continue;
                    if (ContainsColor(colorIndex, kvp.Key) == false)
                        continue;
                    mat.material.DOColor(GetColor(colorIndex, kvp.Key), duration);
                }
            }
        }

    }
}
