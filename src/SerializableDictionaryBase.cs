/*
 * Gives derived serializable dictionaries an abstract base and a nested Storage type to extend.
 * The protected nested Dictionary only repeats three base constructors, so derived code can create
 * one empty, copy another dictionary, or rebuild one from serialized data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

#region Serializable Dictionary (non-generic base class)

/// <summary>A base class for building your own serializable dictionary.</summary>
public abstract class SerializableDictionaryBase
{
    // Had to make this non-generic to prevent Unity from using this as a base for their own generated dictionary classes
    // since it doesn't like being two generations away from MonoBehaviour.

    #region Storage (base class)

    /// <summary>
    /// A base type for the dictionary's storage class.
    /// </summary>
    /// <remarks>
    /// <para>You must mark any inheriting class with the <see cref="SerializableAttribute"/> attribute.</para>
    /// <para>You can add data fields of your own to this class for more advanced serialization scenarios.</para>
    /// </remarks>
    /// <example>
    /// <code>
    /// [Serializable]
    /// public class YourStorageType : SerializableDictionaryBase.Storage {}
    /// </code>
    /// </example>
    public abstract class Storage
    {
    }

    #endregion

    /// <summary>
    /// Inside derived classes an unqualified Dictionary means this nested type, not the System one.
    /// </summary>
    protected class Dictionary<TKey, TValue> : System.Collections.Generic.Dictionary<TKey, TValue>
    {
        public Dictionary() { }
        public Dictionary(IDictionary<TKey, TValue> dict) : base(dict) { }
        /// <summary>
        /// Binary deserialization looks for this constructor signature to rebuild the dictionary.
        /// </summary>
        public Dictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

#endregion

#region Serializable Dictionary (generic base class)

/// <summary>
/// A dictionary whose pairs Unity keeps in two arrays, the values through a storage type:
/// derived classes say how a value goes into and comes out of its storage slot.
/// </summary>
[Serializable]
public abstract class SerializableDictionaryBase<TKey, TValue, TValueStorage> : SerializableDictionaryBase, IDictionary<TKey, TValue>, UnityEngine.ISerializationCallbackReceiver
{
    Dictionary<TKey, TValue> m_dict;

    [UnityEngine.SerializeField]
    TKey[] m_keys;

    [UnityEngine.SerializeField]
    TValueStorage[] m_values;

    public SerializableDictionaryBase()
    {
        m_dict = new Dictionary<TKey, TValue>();
    }

    public SerializableDictionaryBase(IDictionary<TKey, TValue> dict)
    {
        m_dict = new Dictionary<TKey, TValue>(dict);
    }

    protected SerializableDictionaryBase(SerializationInfo info, StreamingContext context)
    {
        m_dict = new Dictionary<TKey, TValue>(info, context);
    }

    protected abstract void SetValue(TValueStorage[] storage, int i, TValue value);
    protected abstract TValue GetValue(TValueStorage[] storage, int i);

    public void OnAfterDeserialize()
    {
        if (m_keys != null && m_values != null && m_keys.Length == m_values.Length)
        {
            m_dict.Clear();
            for (int i = 0; i < m_keys.Length; ++i)
            {
                m_dict.Add(m_keys[i], GetValue(m_values, i));
            }
            m_keys = null;
            m_values = null;
        }
    }

    public void OnBeforeSerialize()
    {
        m_keys = new TKey[m_dict.Count];
        m_values = new TValueStorage[m_dict.Count];
        int i = 0;
        foreach (var kvp in m_dict)
        {
            m_keys[i] = kvp.Key;
            SetValue(m_values, i, kvp.Value);
            ++i;
        }
    }

    public ICollection<TKey> Keys => m_dict.Keys;
    public ICollection<TValue> Values => m_dict.Values;
    public int Count => m_dict.Count;
    public bool IsReadOnly => false;

    public TValue this[TKey key]
    {
        get => m_dict[key];
        set => m_dict[key] = value;
    }

    public void Add(TKey key, TValue value) => m_dict.Add(key, value);
    public bool ContainsKey(TKey key) => m_dict.ContainsKey(key);
    public bool Remove(TKey key) => m_dict.Remove(key);
    public bool TryGetValue(TKey key, out TValue value) => m_dict.TryGetValue(key, out value);
    public void Add(KeyValuePair<TKey, TValue> item) => m_dict.Add(item.Key, item.Value);
    public void Clear() => m_dict.Clear();
    public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)m_dict).Contains(item);
    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)m_dict).CopyTo(array, arrayIndex);
    public bool Remove(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)m_dict).Remove(item);
    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => m_dict.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => m_dict.GetEnumerator();
}

#endregion
