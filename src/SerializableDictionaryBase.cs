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
