// Stand-in for UnityEngine.Events: UnityEvent and its generic forms. The listeners that the
// inspector would save are added by whoever builds the scene (AddListener), and a clone made by
// Instantiate keeps them (those on objects inside the clone call the cloned objects).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract partial class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        protected void AddDelegate(Delegate d) { if (d != null) listeners.Add(d); }
        protected void RemoveDelegate(Delegate d) => listeners.Remove(d);
        public void RemoveAllListeners() => listeners.Clear();

        protected void Call(params object[] args)
        {
            foreach (var d in listeners.ToArray())
            {
                if (d.Target is Object target && target == null) continue; // a destroyed target is skipped, as Unity does
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Engine.LogException(e.InnerException); }
            }
        }

        // A listener on an object inside the copied hierarchy calls the copy of that object, as a
        // persistent call saved in a prefab does.
        internal UnityEventBase Copy(Dictionary<Object, Object> map = null)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in listeners)
                copy.listeners.Add(map != null && d.Target is Object o && map.TryGetValue(o, out var t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d);
            return copy;
        }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);
        public void RemoveListener(UnityAction call) => RemoveDelegate(call);
        public void Invoke() => Call();
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0) => Call(arg0);
    }

    [Serializable]
    public partial class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddDelegate(call);
        public void Invoke(T0 arg0, T1 arg1) => Call(arg0, arg1);
    }

    [Serializable]
    public partial class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => AddDelegate(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => Call(arg0, arg1, arg2);
    }
}
