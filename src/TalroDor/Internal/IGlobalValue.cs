/*
 * Base classes for the shared-value assets. IGlobalValue<T> stores one serialized value behind
 * overridable Get and Set, plus fields for the editor whose flags its two context menu entries
 * toggle. IGlobalValue_ReadOnly<T> repeats the same fields and menu entries but has no Get, Set or
 * constructors.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using DG.Tweening;
using UnityEngine.Serialization;

namespace TalroDor.Internal
{
    [Serializable]
    public class IGlobalValueSO : ScriptableObject
    {
    }

   


    public class IGlobalValue<T> : IGlobalValueSO
    {
        [SerializeField]
        public T value;

        /// <summary>
        /// Toggled by the "Show Default Value" menu entry; it is hidden in the Inspector but still
        /// saved with the asset.
        /// </summary>
        [SerializeField] [HideInInspector] public bool showDefaultValue = false;
        public T editorValue = default;

        /// <summary>
        /// Set does not check this flag.
        /// </summary>
        public bool isReadOnly = false;

        [HideInInspector]
        [SerializeField]
        public bool showTextInfo = false;

        private void MyAction()
        {
            Debug.Log("toto");
        }

        public string textInfo = "";


        /// <summary>
        /// Assets created by Unity are built without arguments, so this is the constructor that
        /// runs for them.
        /// </summary>
        public IGlobalValue()
        {
        }

        public IGlobalValue(T t)
        {
            value = t;
        }
        
        public virtual T Get()
        {
            return value;
        }

        public virtual void Set(T t)
        {
            value = t;
        }
        
        [ContextMenu("Show Default Value")]
        private void ToogleShowDefaultValue()
        {
            showDefaultValue = !showDefaultValue;
        }
        
        [ContextMenu("Show Text Info")]
        private void ShowTextInfo()
        {
            showTextInfo = !showTextInfo;
        }

        /// <summary>
        /// Throws a NullReferenceException when value is null, for example an unassigned
        /// reference-type T.
        /// </summary>
        public override string ToString() => value.ToString();
    }

  

    public class IGlobalValue_ReadOnly<T> : IGlobalValueSO
    {
        /// <summary>
        /// Despite the class name, value is a public writable field with no Get or Set around it.
        /// </summary>
        public T value;

        [SerializeField] [HideInInspector] public bool showDefaultValue = false;

        public T editorValue = default;

        public bool isReadOnly = false;

        [HideInInspector] [SerializeField] public bool showTextInfo = false;

        private void MyAction()
        {
            Debug.Log("toto");
        }

        [ContextMenu("Show Default Value")]
        private void ToogleShowDefaultValue()
        {
            showDefaultValue = !showDefaultValue;
        }

        [ContextMenu("Show Text Info")]
        private void ShowTextInfo()
        {
            showTextInfo = !showTextInfo;
        }

        public override string ToString() => value.ToString();
        public string textInfo = "";
    }
}
