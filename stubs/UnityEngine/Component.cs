// Stand-in for Unity's Component, Behaviour and MonoBehaviour: the component side of the object
// model, enabled state, coroutines, InvokeRepeating and CancelInvoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField?.transformField;
        public override string name { get => gameObjectField?.name ?? base.name; set { if (gameObjectField != null) gameObjectField.name = value; else base.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        /// <summary>
        /// A plain string compare here; Unity logs an error when the tag is not one defined in the
        /// project.
        /// </summary>
        public bool CompareTag(string t) => gameObject.tag == t;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public partial class Behaviour : Component
    {
        bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set { if (enabledField == value) return; enabledField = value; if (gameObject != null) Engine.Sync(gameObject); }
        }
        public bool isActiveAndEnabled => enabledField && gameObject != null && gameObject.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Engine.Message(this, methodName, value == null ? null : new[] { value }, asCoroutine: false) as IEnumerator;
            if (routine == null) return null;
            var c = StartCoroutine(routine);
            if (c != null) c.methodName = methodName;
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray()) if (c.Runs(routine)) c.Stop();
        }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
        /// <summary>
        /// Only the named form here; Unity also has a CancelInvoke with no argument that cancels
        /// every invoke on the behaviour.
        /// </summary>
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }
}
